/*
 * Models one information receiver HL. The provider, the first REF and the first PRV segment are
 * read from the HL's Loop 2100B, and every HL whose ParentID matches this HL's MyID becomes a
 * Subscriber. Ui renders a folder with optional reference and taxonomy lines, then lets each
 * subscriber add its subtree.
 */
using Calvirix.Edi.Bin;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Calvirix.Hipaa.Data.H270
{
    public class InfoReceiver
    {
        public USProvider Provider { get; set; }
        public string RefQualifier { get; set; }
        public string RefValue { get; set; }
        public string StateLicense { get; set; }

        public string ProviderCode { get; set; }
        public string TaxoQualifier { get; set; }
        public string TaxonomyCode { get; set; }

        // 2 repeat loop 2000 loops
        public List<Subscriber> Subscribers { get; set; }

        // Create an info receiver
        public InfoReceiver(CST st, CHL hlInfoReceiver)
        {
            // 2100B Loop of this receiver's own HL
            clsNodeD ndLoop2100B = CUtil.FindNode(hlInfoReceiver.DocNode, "Loop 2100B");
            // When Loop 2100B is absent, Provider and all six REF and PRV strings stay null.
            if (ndLoop2100B != null)
            {
                Provider = USProvider.Create(ndLoop2100B);

                // Only the first REF is read. Element 1 is the qualifier and element 2 its value;
                // element 3 goes to StateLicense, which Ui shows only for qualifier "0B".
                clsNodeD nd = CUtil.LocateSegment(ndLoop2100B, "REF");
                RefQualifier = CUtil.GetDE(nd, 1);
                RefValue = CUtil.GetDE(nd, 2);
                StateLicense = CUtil.GetDE(nd, 3);

                // PRV elements 1 to 3 are stored, but Ui does not display TaxoQualifier.
                nd = CUtil.LocateSegment(ndLoop2100B, "PRV");
                ProviderCode = CUtil.GetDE(nd, 1);
                TaxoQualifier = CUtil.GetDE(nd, 2);
                TaxonomyCode = CUtil.GetDE(nd, 3);
            }

            // All the people under an info receiver
            Subscribers = new List<Subscriber>();
            // Subscribers are found by scanning every HL in the set, so each receiver pays for a
            // full pass over HLXs.
            foreach (CHL doc in st.HLXs.Values)
            {
                if (doc.ParentID == hlInfoReceiver.MyID)
                {
                    Subscribers.Add(new Subscriber(st, doc));
                }
            }
        }

        public void Ui(TreeNode ndRoot)
        {
            TreeNode tn = CUi.NewFolder("Info Receiver: " + Provider.Name.NameAndID());
            ndRoot.Nodes.Add(tn);

            if (!string.IsNullOrEmpty(RefQualifier))
            {
                // Example: qualifier "0B", value "A1" and third element "B2" give the RefQualifer
                // text for "0B" followed by ":A1=B2". Any other qualifier leaves out the "=" part.
                string msg = string.Format("{0}:{1}", LookupTable.RefQualifer(RefQualifier), RefValue);
                if (RefQualifier == "0B") { msg += "=" + StateLicense; }
                tn.Nodes.Add(CUi.NewItem(msg));
            }
            if (!string.IsNullOrEmpty(ProviderCode))
            {
                // The literal label sits between the PRV description and TaxonomyCode in the line.
                string msg = string.Format("{0} {1}:{2}", 
                    LookupTable.PrvQualifer(ProviderCode), "Taxonomy code:", TaxonomyCode);
                tn.Nodes.Add(CUi.NewItem(msg));
            }
            foreach (var s in Subscribers)
            {
                s.Ui(tn);
            }
        }
    } // class
} // namespace
