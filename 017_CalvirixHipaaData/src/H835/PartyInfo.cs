/*
 * Reads an 835 party loop: N1 gives the entity code, name and identifier, N3 the first address
 * line, and N4 the city, state and zip. Address, City, State and Zip start empty, so a missing N3
 * or N4 leaves blanks. The N1 fields stay null when N1 is absent, and Address2 is not filled here.
 */
using Calvirix.Edi.Bin;
namespace Calvirix.Hipaa.Data.H835
{
    /// <summary>
    /// CH1250.12_835_N1         N1;           IG00130,0230 Party Identification              L  R  1
    /// CH1250.12_835_N3         └─N3;         IS00130,0340 Party Location                       S  1
    /// CH1250.12_835_N4         └─N4;         IS00130,0360 Geographic Location                 S  1
    /// </summary>

    public class PartyInfo
    {
        public string EntityCode { get; set; }                  // N101
        public string Name { get; set; }                        // N102
        public string IdQualifier { get; set; }                 // N103
        public string Identifier { get; set; }                  // N104
        public string Address { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        /// <summary>
        /// Leaves every property null.
        /// </summary>
        public PartyInfo()
        { }
        public PartyInfo(clsNodeD ndRoot)
        {
            Address = "";
            City = "";
            State = "";
            Zip = "";

            clsNodeD nd;
            // Unlike the EntityName constructors, this one does not check for a null node and
            // passes it straight to LocateSegment.
            if ((nd = CUtil.LocateSegment(ndRoot, "N1")) != null)
            {
                EntityCode = CUtil.GetDE(nd, 1);
                Name = CUtil.GetDE(nd, 2);
                IdQualifier = CUtil.GetDE(nd, 3);
                Identifier = CUtil.GetDE(nd, 4);
            }
            if ((nd = CUtil.LocateSegment(ndRoot, "N3")) != null)
            {
                Address = CUtil.GetDE(nd, 1);
            }
            if ((nd = CUtil.LocateSegment(ndRoot, "N4")) != null)
            {
                City = CUtil.GetDE(nd, 1);
                State = CUtil.GetDE(nd, 2);
                Zip = CUtil.GetDE(nd, 3);
            }
        }
    }
}
