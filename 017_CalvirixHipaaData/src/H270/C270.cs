/*
 * Builds an object model of a 270 transaction set from a parsed CST. The BHT segment supplies the
 * batch header, and each HL with no ParentID becomes an InfoSource, whose constructor walks the HL
 * tree below it. BuildTree then adds one folder per source to a WinForms tree and lets each
 * receiver attach its own nodes through InfoReceiver.Ui.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.Codes;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Calvirix.Hipaa.Data.H270
{
    public class C270 : TransactionSet
    {
        public string PurposeCode { get; set; }
        public string BatchReferenceNo { get; set; }
        public DateTime BatchDateTime { get; set; }
        public string TypeCode { get; set; }
        public List<InfoSource> InfoSources { get; set; }

        public C270(CST st) : base(st)
        {
            // Create the header information
            clsNodeD nd = CUtil.LocateSegment(st.DocNode, "BHT");
            // Without a BHT segment the header strings stay null and BatchDateTime stays
            // DateTime.MinValue. Elements 4 and 5 are combined into a single date and time.
            if (nd != null)
            {
                PurposeCode = CUtil.GetDE(nd, 2);
                BatchReferenceNo = CUtil.GetDE(nd, 3);
                BatchDateTime = EDIdate.EDI2DateTime(CUtil.GetDE(nd, 4), CUtil.GetDE(nd, 5));
                TypeCode = CUtil.GetDE(nd, 6);
            }

            // Create inforamtion source info.
            // Those without ParentID are the information source
            InfoSources = new List<InfoSource>();
            // Only top-level HLs are handled here, because InfoSource gathers their children
            // itself. Sources appear in the order HLXs.Values yields them.
            foreach (CHL hl in st.HLXs.Values)
            {
                if (string.IsNullOrEmpty(hl.ParentID))
                {
                    InfoSources.Add(new InfoSource(hl, st));
                }
            }
        }
        public void BuildTree(TreeNode ndRoot)
        {
            foreach (var src in InfoSources)
            {
                ndRoot.Nodes.Add( buildInfoSource(src) );
            }
        }

        TreeNode buildInfoSource(InfoSource src)
        {
            // The folder label joins the payer's name and ID. Each receiver's Ui then adds its
            // subtree under this folder, not under ndRoot.
            TreeNode ndRoot = CUi.NewFolder( "Info Source: " + src.BenefitPayer.Name.NameAndID() );
            foreach (InfoReceiver hl in src.InfoReceivers)
            {
                hl.Ui(ndRoot);
            }
            return ndRoot;
        }
        
    } // class
} // namespace
