/*
 * Models one dependent HL: the person is parsed from its Loop 2100D, and each Loop 2110D nested in
 * that loop becomes an Eligibility. Ui adds a "Patient" folder with one leaf per eligibility.
 */
using Calvirix.Edi.Bin;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Calvirix.Hipaa.Data.H270
{
    public class Dependent
    {
        public USPerson Person { get; set; }
        public List<Eligibility> Eligibilities { get; set; }

        public Dependent(CHL hlDependent)
        {
            Person = USPerson.Parse(hlDependent.DocNode, "Loop 2100D");

            // Eligibilities are searched only inside this HL's Loop 2100D node, not across the
            // whole HL.
            clsNodeD ndRoot = CUtil.FindNode(hlDependent.DocNode, "Loop 2100D");
            Eligibilities = new List<Eligibility>();
            foreach (var nd in CUtil.FindNodes(ndRoot, "Loop 2110D"))
            {
                Eligibilities.Add(new Eligibility(nd));
            }
        }

        public void Ui( TreeNode ndRoot )
        {
            TreeNode tn = CUi.NewFolder("Patient: " + Person.Name.NameAndID());
            ndRoot.Nodes.Add(tn);
            foreach (var e in Eligibilities)
            {
                // Each eligibility adds its own leaf under the Patient folder, in list order.
                e.Ui(tn, e);
            }
        }

    } // class
} // namespace
