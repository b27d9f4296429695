/*
 * Captures the PER segment under a loop node: the function code, the contact name, and up to three
 * communication qualifier and number pairs read from elements 1 to 8. With a null node or no PER
 * segment, every property stays null.
 */
using Calvirix.Edi.Bin;
namespace Calvirix.Hipaa.Data
{
    public class EntityContact
    {
        public string FunctionCode { get; set; }
        public string Name { get; set; }
        public string CommNoQualifer1 { get; set; }
        public string CommNo1 { get; set; }
        public string CommNoQualifer2 { get; set; }
        public string CommNo2 { get; set; }
        public string CommNoQualifer3 { get; set; }
        public string CommNo3 { get; set; }
        public EntityContact(clsNodeD ndRoot)
        {
            if (ndRoot != null)
            {
                clsNodeD nd;
                // The pairs are positional: the qualifier in element 3 describes the number in
                // element 4, element 5 describes element 6, and element 7 describes element 8.
                if ((nd = CUtil.LocateSegment(ndRoot, "PER")) != null)
                {
                    FunctionCode = CUtil.GetDE(nd, 1);
                    Name = CUtil.GetDE(nd, 2);
                    CommNoQualifer1 = CUtil.GetDE(nd, 3);
                    CommNo1 = CUtil.GetDE(nd, 4);
                    CommNoQualifer2 = CUtil.GetDE(nd, 5);
                    CommNo2 = CUtil.GetDE(nd, 6);
                    CommNoQualifer3 = CUtil.GetDE(nd, 7);
                    CommNo3 = CUtil.GetDE(nd, 8);
                }

            }
        }
    }
}
