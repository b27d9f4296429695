/*
 * Models one information source HL: the payer comes from its Loop 2100A, and each HL whose
 * ParentID equals this HL's MyID becomes an InfoReceiver. Since each receiver collects its own
 * subscribers in turn, building one source builds its whole subtree.
 */
using Calvirix.Edi.Bin;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.H270
{
    public class InfoSource
    {
        public USPayer BenefitPayer { get; set; }
        public List<InfoReceiver> InfoReceivers { get; set; }

        public InfoSource(CHL source, CST st)
        {
            // The payer is read from this source's own HL.
            this.BenefitPayer = USPayer.Parse(source.DocNode, "Loop 2100A");

            InfoReceivers = new List<InfoReceiver>();
            foreach (var hl in st.HLXs.Values)
            {
                if (hl.ParentID == source.MyID)
                {
                    InfoReceivers.Add(new InfoReceiver(st, hl));
                }
            }
        }
    } // class
} // namespace
