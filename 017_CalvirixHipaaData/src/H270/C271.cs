/*
 * Parses the same BHT header and source hierarchy as C270, but does not derive from
 * TransactionSet. It renders its tree through its own private build methods, nesting source,
 * receiver, subscriber and patient folders, instead of calling the entities' Ui methods. Unlike
 * InfoReceiver.Ui, this path shows only names and IDs and no REF or PRV lines.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.Codes;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Calvirix.Hipaa.Data.H270
{
    public class C271
    {
        public string PurposeCode { get; set; }
        public string BatchReferenceNo { get; set; }
        public DateTime BatchDateTime { get; set; }
        public string TypeCode { get; set; }
        public List<InfoSource> InfoSources { get; set; }

        /// <summary>
        /// Same parsing as the C270 constructor: header fields come from BHT elements 2 to 6, and
        /// each HL with an empty ParentID becomes an InfoSource.
        /// </summary>
        public C271(CST st)
        {
            // Create the header information
            clsNodeD nd = CUtil.LocateSegment(st.DocNode, "BHT");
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
            foreach (CHL hl in st.HLXs.Values)
            {
                if (string.IsNullOrEmpty(hl.ParentID))
                {
                    InfoSources.Add(new InfoSource(hl, st));
                }
            }
        } // ctor

        /// <summary>
        /// BuildTree must run after the constructor, because it only walks the InfoSources list
        /// built there.
        /// </summary>
        public void BuildTree(TreeNode ndRoot)
        {
            foreach (var src in InfoSources)
            {
                ndRoot.Nodes.Add(buildInfoSource(src));
            }
        }

        TreeNode buildInfoSource(InfoSource src)
        {
            TreeNode ndRoot = CUi.NewFolder("Info Source: " + src.BenefitPayer.Name.NameAndID());
            foreach (var x in src.InfoReceivers)
            {
                ndRoot.Nodes.Add(buildInfoReceiver(x));
            }
            return ndRoot;
        }

        /// <summary>
        /// The receiver folder holds only subscriber folders; the receiver's reference and taxonomy
        /// fields are not shown on this path.
        /// </summary>
        TreeNode buildInfoReceiver(InfoReceiver rcv)
        {
            TreeNode ndRoot = CUi.NewFolder("Info Receiver: " + rcv.Provider.Name.NameAndID());
            foreach (var x in rcv.Subscribers)
            {
                ndRoot.Nodes.Add( buildSubscriber(x));
            }
            return ndRoot;
        }

        /// <summary>
        /// Eligibility leaves are added before the dependent folders, so in the tree a subscriber's
        /// own eligibilities come first.
        /// </summary>
        TreeNode buildSubscriber( Subscriber sub )
        {
            TreeNode ndRoot = CUi.NewFolder("Subscriber: " + sub.Person.Name.NameAndID());

            // Repeat loop
            buildEligibilities(ndRoot, sub.Eligibilities);

            foreach (var x in sub.Dependents)
            {
                ndRoot.Nodes.Add( buildPatient(x) );
            }
            return ndRoot;
        }

        /// <summary>
        /// A dependent is labelled "Patient" and gets only its eligibility leaves; nothing is
        /// nested below it.
        /// </summary>
        TreeNode buildPatient(Dependent pat)
        {
            TreeNode ndRoot = CUi.NewFolder("Patient: " + pat.Person.Name.NameAndID());

            // Repeat loop
            buildEligibilities(ndRoot, pat.Eligibilities);

            return ndRoot;
        }
        /// <summary>
        /// Adds one leaf labelled "Eligibility" per entry, without reading the entry, so three
        /// eligibilities give three identical leaves. An empty collection adds nothing.
        /// </summary>
        void buildEligibilities(TreeNode ndRoot, ICollection<Eligibility> eligibilities)
        {
            foreach (var e in eligibilities)
            {
                ndRoot.Nodes.Add(CUi.NewItem("Eligibility"));
            }
        }
    } // class
} // namespace
