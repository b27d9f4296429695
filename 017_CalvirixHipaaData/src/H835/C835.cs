/*
 * Turns one parsed 835 payment/remittance transaction set into typed properties and draws it into
 * Windows Forms tree views. The constructor reads the BPR, TRN, REF and DTM header segments from
 * the transaction's document node, parses the 1000A and 1000B loops into payer and payee, builds
 * one ClaimPmtGroup per Loop 2000 node, and then collects PLB segments into provider-level
 * adjustments. There are two display paths. Static EraView shows a header summary plus one chosen
 * claim payment, using small helpers for names, adjustments, remark codes, quantities and other
 * amounts. Instance BuildTree lays out the whole transaction and iterates ClaimPmtGroups and
 * ProviderLevelAdjustments, which are set during construction.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.Segment;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Calvirix.Hipaa.Data.H835
{
   public class C835 : TransactionSet
   {
      #region View Components
      /// <summary>
      /// Clears the tree first, so each call replaces the previous view instead of appending to it.
      /// It then adds two roots: the transaction header summary, followed by the given claim
      /// payment. Nothing here checks that the payment came from Era.
      /// </summary>
      public static void EraView(TreeView tv, ClaimPmt payment, C835 Era)
      {
         tv.Nodes.Clear();
         tv.Nodes.Add(C835Info(Era));
         tv.Nodes.Add(PaymentInfo(payment));
      }

      /// <summary>
      /// Compose tree view node for C835 root elements.
      /// </summary>
      /// <param name="era">C835 data instance</param>
      /// <returns></returns>
      private static TreeNode C835Info(C835 era)
      {
         // The payer name goes through null-conditionals, so a missing payer or name still yields
         // a "Payer: " leaf with empty text. A missing payment date becomes null, and
         // string.Format renders null as empty text after "Date:".
         TreeNode nd = CView.NewNode("HIPAA 835 ERA Data");

         nd.Nodes.Add(CView.NewLeaf("Payer: " + era.Payer?.Name?.ToString("N"), 3));
         string dt = era.PaymentDate.HasValue ? era.PaymentDate.Value.ToString("d") : null;
         nd.Nodes.Add(CView.NewLeaf(string.Format("Check/EFT: {0}, Date: {1}, Amount: {2:C}", era.CheckOrEftNo, dt, era.PaymentAmount),3));

         return nd;
      }


      /// <summary>convert one claim 835 to a view node.
      /// </summary>
      /// <param name="pmt"></param>
      /// <returns></returns>
      private static TreeNode PaymentInfo(ClaimPmt pmt)
      {
         // Children are added in a fixed order: patient, amounts, status line, optional DRG line,
         // service dates, claim adjustments, optional names, remark codes, and then one child node
         // per service line.
         TreeNode ndRoot = CView.NewNode("Payment info");
         ndRoot.Nodes.Add(CView.NewLeaf(string.Format("Patient {0:N} Account No: {1}", pmt.PatientName, pmt.PatientControlNo), 2));
         // Optional amounts are appended only when they have a value. A claim with neither a
         // patient-responsible nor an allowed amount shows just "Charged: $100.00, Paid: $80.00"
         // (the currency symbol depends on the current culture).
         string payments = string.Format("Charged: {0:C}, Paid: {1:C}", pmt.ChargeAmount, pmt.PaymentAmount);
         if (pmt.PatientResponsibleAmount.HasValue)
         {
            payments += string.Format(", Patient Responsible: {0}", pmt.PatientResponsibleAmount);
         }

         if (pmt.AllowedAmount.HasValue)
         {
            payments += string.Format(", Allowed: {0:C}", pmt.AllowedAmount);
         }
         ndRoot.Nodes.Add(CView.NewLeaf(payments, 2));

         ndRoot.Nodes.Add(CView.NewLeaf("Claim Status: " + pmt.ClaimStatusCode + ", filing: " + pmt.FilingCode + ", Type of Bill: " + pmt.TypeOfBill(null) + ", Payer Ctrl No:" + pmt.PayerClaimControlNumber, 2));

         // The payments variable is reused as an accumulator for the DRG line. Resetting it to
         // null makes null mean "nothing added yet", so ", " is inserted only between items. With
         // only a weight of 1.5 the text is "DRG Weight: 1.5". If none of the three values is
         // present, no leaf is added.
         payments = null;
         if (!string.IsNullOrEmpty(pmt.DRGCode))
         {
            payments = "DRG Code: " + pmt.DRGCode;
         }

         if (pmt.DRGWeight.HasValue)
         {
            if (payments != null) payments += ", ";
            payments += $"DRG Weight: {pmt.DRGWeight}";
         }
         if (pmt.DischargeFraction.HasValue)
         {
            if (payments != null) payments += ", ";
            payments += string.Format("Discharge Fraction: {0}", pmt.DischargeFraction);
         }
         if (payments != null)
         {
            ndRoot.Nodes.Add(CView.NewLeaf(payments, 2));
         }

         CView.AddDateRange(pmt.ServiceStartDate, pmt.ServiceEndDate, ndRoot, "Service Date");

         AddAdjustments(pmt.Adjustments, ndRoot, "Adjustments, Claim level");

         // AddName skips null names, so only the parties that are present appear, always in this
         // order.
         AddName(ndRoot, "Insured Name", pmt.InsuredName);
         AddName(ndRoot, "Corrected Name", pmt.CorrectedPatientOrInsuredName);
         AddName(ndRoot, "Rendering Provider", pmt.ProviderName);
         AddName(ndRoot, "COB Carrier", pmt.CrossoverCarrierName);
         AddName(ndRoot, "Corrected Priority Payer", pmt.CorrectedPriorityPayerName);
         AddName(ndRoot, "Other Subscriber", pmt.OtherSubscriberName);

         // Joins the claim remark codes with ", " into a single leaf. The leaf is added only when
         // the list holds at least one entry.
         if (pmt.RemarkCodes != null && pmt.RemarkCodes.Count > 0)
         {
            payments = null;
            foreach(string s in pmt.RemarkCodes)
            {
               if (payments != null) payments += ", ";
               payments += s;
            }
            if(payments != null) 
                ndRoot.Nodes.Add(CView.NewLeaf("Claim pmt remark codes: " + payments, 2));
         }

         if (pmt.ServiceLinePmts != null)
         {
            for (int i = 0; i < pmt.ServiceLinePmts.Count; i++)
            {
               ndRoot.Nodes.Add(ServiceLinesInfo(i + 1, pmt.ServiceLinePmts[i]));
            }
         }

         return ndRoot;
      }

      /// <summary>
      /// Adds a "Title: name" leaf, passing the "N" format through to the USName. A null name adds
      /// nothing.
      /// </summary>
      private static void AddName(TreeNode ndRoot, string Title, USName Name)
      {
         if (Name != null)
         {
            ndRoot.Nodes.Add(CView.NewLeaf(string.Format("{0}: {1:N}", Title, Name), 2));
         }
      }

      private static TreeNode ServiceLinesInfo(int nLine, ServiceLinePmt sl)
      {
         string line = string.Format("Service line {0}", nLine);
         if(!string.IsNullOrEmpty(sl.LineControlNo))
         {
            line += ", Control No: " + sl.LineControlNo;
         }
         TreeNode ndSL = CView.NewNode(line);

         CView.AddProcCode(sl.AdjudicatedPC, ndSL, "Adjudicated");
         CView.AddProcCode(sl.OriginalPC, ndSL, "Original");
         CView.AddDateRange(sl.ServiceStartDate, sl.ServiceEndDate, ndSL, "Line Service Date");

         line = string.Format("Charged: {0:C}, Paid: {1:C}", sl.ChargedAmount, sl.PaymentAmount);
         if (sl.AllowedAmount.HasValue)
         {
            line += string.Format(", Allowed: {0:C}", sl.AllowedAmount.Value);
         }         
         ndSL.Nodes.Add(CView.NewLeaf(line, 2));

         // The remaining children follow a fixed order: adjustments, remark codes, supplemental
         // quantities, then other amounts.
         AddAdjustments(sl.Adjustments, ndSL, "Adjustments, line level");
         AddRemarkCodes(ndSL, sl);
         AddSupplementalQty(ndSL, sl);
         AddOtherAmounts(ndSL, sl);
         
         return ndSL;
      }

      /// <summary>
      /// Creates the titled folder only when there is at least one adjustment, so null or empty
      /// lists leave no empty folder behind. The same helper serves both the claim level and the
      /// line level; only the title differs.
      /// </summary>
      private static void AddAdjustments(List<PmtAdjustment> Adjustments, TreeNode ndSL, string Title)
      {
         if (Adjustments != null && Adjustments.Count > 0)
         {
            TreeNode ndAdj = CView.NewNode(Title);
            AdjInfo(ndAdj, Adjustments);
            ndSL.Nodes.Add(ndAdj);
         }

      }

      private static void AddRemarkCodes(TreeNode ndSL, ServiceLinePmt sl)
      {
         // The null-conditional covers both a missing RemarkCodes object and a missing Codes list.
         // The leaf is added only when the joined text is non-empty.
         if (sl.RemarkCodes?.Codes != null)
         {
            string list = null;
            foreach (QuoteCode code in sl.RemarkCodes.Codes)
            {
               if (list != null) list += ", ";
               list += code.Code;
            }
            if (!string.IsNullOrEmpty(list))
            {
               ndSL.Nodes.Add(CView.NewLeaf("Remark codes: " + list, 2));
            }
         }
      }

      private static void AddOtherAmounts(TreeNode ndSL, ServiceLinePmt sl)
      {
         // Only null is checked here. An empty AMTs list leaves list null, so no leaf is added.
         // Each entry renders as qualifier, a colon, then the amount in currency format.
         if (sl.AMTs != null)
         {
            string list = null;
            foreach (AMT amt in sl.AMTs)
            {
               if (list != null) list += ", ";
               list += string.Format("{0}:{1:C}", amt.Qualifier, amt.Amount);
            }
            if (list != null)
            {
               ndSL.Nodes.Add(CView.NewLeaf("Other Amounts:: " + list, 2));
            }
         }
      }

      private static void AddSupplementalQty(TreeNode ndSL, ServiceLinePmt sl)
      {
         // Each entry renders as qualifier, a colon, then the raw quantity, with no number
         // formatting applied.
         if (sl.QTYs != null && sl.QTYs.Count > 0)
         {
            string list = null;
            foreach (QTY qty in sl.QTYs)
            {
               if (list != null) list += ", ";
               list += string.Format("{0}:{1}", qty.Qualifier, qty.Quantity);
            }
            if (list != null)
            {
               ndSL.Nodes.Add(CView.NewLeaf("Supplentmental Quantities: " + list, 2));
            }
         }

      }

      /// <summary>
      /// Builds a "group:reason" key for each adjustment. Group PR with reason 1 gives "PR:1",
      /// which AdjString expands to "PR:1  (Deductible)", followed by the amount in currency
      /// format.
      /// </summary>
      private static void AdjInfo(TreeNode ndParent, List<PmtAdjustment> adjustments)
      {
         foreach (PmtAdjustment adj in adjustments)
         {
            string key = adj.GroupCode + ":" + adj.ReasonCode;
            ndParent.Nodes.Add(CView.NewLeaf(string.Format("{0}, {1:C}", AdjString(key), adj.Amount), 2));
         }
      }

      /// <summary>
      /// Looks the key up in _Adjusts using the dictionary's default ordinal, case-sensitive
      /// comparison. Known keys get their label appended in parentheses. Unknown keys such as
      /// "CO:97" are returned unchanged. Keys coming from AdjInfo always contain ":", so the
      /// empty-key branch never fires on that path.
      /// </summary>
      private static string AdjString(string key)
      {
         if (string.IsNullOrEmpty(key)) return "";
         if (_Adjusts.ContainsKey(key))
         {
            return key + "  (" + _Adjusts[key] + ")";
         }
         return key;
      }

      /// <summary>
      /// A static lookup shared by all instances that maps four "group:reason" keys to readable
      /// labels. It is used only by AdjString in the EraView path; BuildTree prints adjustments
      /// through their own ToString instead.
      /// </summary>
      private static Dictionary<string, string> _Adjusts = new Dictionary<string, string>
      {
         { "PR:1", "Deductible" },
         { "PR:2", "Co-Insurance" },
         { "PR:3", "Co-Pay" },
         { "CO:45", "Allowed, Contracted" },
      };

      #endregion
      #region Public fields of this class

      /// <summary>
      /// Header segment BPR01
      /// </summary>
      public string TxnHandlingCode { get; set; }

      /// <summary>
      /// Header segment BPR02
      /// </summary>
      public decimal? PaymentAmount { get; set; }

      /// <summary>
      /// Header segment BPR03
      /// </summary>
      public string CreditDebitCode { get; set; }

      /// <summary>
      /// Header segment BPR04
      /// </summary>
      public string PaymentMethodCode { get; set; }
      /// <summary>
      /// Header segment BPR05
      /// </summary>
      public string PaymentFormatCode { get; set; }
      /// <summary>
      /// Header segment BPR06
      /// </summary>
      public string PayerDFINumberQualifier { get; set; }
      /// <summary>
      /// Header segment BPR07
      /// </summary>
      public string PayerDFINumber { get; set; }
      /// <summary>
      /// Header segment BPR08
      /// </summary>
      public string PayerAccountNumberQualifier { get; set; }
      /// <summary>
      /// Header segment BPR09
      /// </summary>
      public string PayerAccountNumber { get; set; }
      /// <summary>
      /// Header segment BPR10
      /// </summary>
      public string OriginatingCompanyID { get; set; }
      /// <summary>
      /// Header segment BPR11
      /// </summary>
      public string OriginatingCompanySupplementalCode { get; set; }
      /// <summary>
      /// Header segment BPR12
      /// </summary>
      public string PayeeDFINumberQualifier { get; set; }
      /// <summary>
      /// Header segment BPR13
      /// </summary>
      public string PayeeDFINumber { get; set; }
      /// <summary>
      /// Header segment BPR14
      /// </summary>
      public string PayeeAccountNumberQualifier { get; set; }
      /// <summary>
      /// Header segment BPR15
      /// </summary>
      public string PayeeAccountNumber { get; set; }
      /// <summary>
      /// Header segment BPR16
      /// </summary>
      public DateTime? PaymentDate { get; set; }

      /// <summary>
      /// Header segment TRN01
      /// </summary>
      public string TraceTypeCode { get; set; }

      /// <summary>
      /// Header segment TRN02
      /// </summary>
      public string CheckOrEftNo { get; set; }

      /// <summary>
      /// Header segment TRN03
      /// </summary>
      public string PayerEIN { get; set; }

      /// <summary>
      /// Header segment TRN04
      /// </summary>
      public string PayerSupplementalID { get; set; }

      /// <summary>
      /// Receiver identification, header segment REF with qualifier EV
      /// </summary>
      public string ReceiverID { get; set; }


      /// <summary>
      /// Version identification, header segment REF with qualifier F2
      /// </summary>
      public string VersionID { get; set; }

      /// <summary>
      /// Production date, header segment DTM
      /// </summary>
      public DateTime? ProductionDate { get; set; }

      /// <summary>
      /// Payer representative loop 1000A
      /// </summary>
      public USPayer Payer { get; set; }

      /// <summary>
      /// Payee representative loop 1000B
      /// </summary>
      public USPayee Payee { get; set; }

      /// <summary>
      /// Loop 2000, claim payment groups
      /// </summary>
      public List<ClaimPmtGroup> ClaimPmtGroups { get; set; }

      /// <summary>
      /// Provider level adjustments, PLB segment(s)
      /// </summary>
      public List<ProviderLevelAdjustment> ProviderLevelAdjustments { get; set; }

      #endregion

      /// <summary>
      /// Parses everything eagerly from st.DocNode. ClaimPmtGroups is created first, so it is
      /// non-null even when no Loop 2000 exists. Each header segment is optional; when one is
      /// absent, its properties keep their default null.
      /// </summary>
      public C835(CST st) : base(st)
      {
         ClaimPmtGroups = new List<ClaimPmtGroup>();
         clsNodeD nd = st.DocNode;
         // BPR data elements 1 through 16 map by position onto the properties in declaration
         // order. Element 2 is parsed as a decimal and element 16 as a date.
         clsNodeD seg = CUtil.LocateSegment(nd, "BPR");
         if (seg != null)
         {
            TxnHandlingCode = CUtil.GetDE(seg, 1);
            PaymentAmount = CUtil.GetDeAsDecimal(seg, 2);
            CreditDebitCode = CUtil.GetDE(seg, 3);
            PaymentMethodCode = CUtil.GetDE(seg, 4);
            PaymentFormatCode = CUtil.GetDE(seg, 5);
            PayerDFINumberQualifier = CUtil.GetDE(seg, 6);
            PayerDFINumber = CUtil.GetDE(seg, 7);
            PayerAccountNumberQualifier = CUtil.GetDE(seg, 8);
            PayerAccountNumber = CUtil.GetDE(seg, 9);
            OriginatingCompanyID = CUtil.GetDE(seg, 10);
            OriginatingCompanySupplementalCode = CUtil.GetDE(seg, 11);
            PayeeDFINumberQualifier = CUtil.GetDE(seg, 12);
            PayeeDFINumber = CUtil.GetDE(seg, 13);
            PayeeAccountNumberQualifier = CUtil.GetDE(seg, 14);
            PayeeAccountNumber = CUtil.GetDE(seg, 15);
            PaymentDate = CUtil.GetDeAsDateTime(seg, 16);
         }

         seg = CUtil.LocateSegment(nd, "TRN");
         if (seg != null)
         {
            TraceTypeCode = CUtil.GetDE(seg, 1);
            CheckOrEftNo = CUtil.GetDE(seg, 2);
            PayerEIN = CUtil.GetDE(seg, 3);
            PayerSupplementalID = CUtil.GetDE(seg, 4);
         }

         // Only the EV and F2 REF qualifiers are kept; all others are ignored. If a qualifier
         // repeats, the later segment overwrites the earlier value.
         List<clsNodeD> refs = CUtil.LocateSegments(nd, "REF");
         foreach(clsNodeD seg1 in refs)
         {
            switch(CUtil.GetDE(seg1, 1))
            {
               case "EV":
                  ReceiverID = CUtil.GetDE(seg1, 2);
                  break;
               case "F2":
                  VersionID = CUtil.GetDE(seg1, 2);
                  break;
               default:
                  break;
            }
         }

         seg = CUtil.LocateSegment(nd, "DTM");
         if(seg != null)
         {
            ProductionDate = CUtil.GetDeAsDateTime(seg, 1);
         }

         // Payer and payee are parsed from their named loops under the same document node.
         Payer = USPayer.Parse(nd, "Loop 1000A");
         Payee = USPayee.Parse(nd, "Loop 1000B");

         // Adds one claim payment group per Loop 2000 node, in the order FindNodes returns them.
         foreach (clsNodeD ndPmt in CUtil.FindNodes(nd, "Loop 2000"))
         {
            ClaimPmtGroups.Add(new ClaimPmtGroup(ndPmt));
         }

         PLBsummary(nd);
      }

      /// <summary>
      /// Always assigns a fresh list before the early return, so ProviderLevelAdjustments is
      /// non-null even when there is no PLB segment. BuildTree depends on that when it takes
      /// .Count.
      /// </summary>
      private void PLBsummary(clsNodeD ndRoot)
      {
         ProviderLevelAdjustments = new List<ProviderLevelAdjustment>();
         List<clsNodeD> segs = CUtil.LocateSegments(ndRoot, "PLB");
         if (segs.Count == 0) return;
         // Each PLB segment becomes one entry. Element 1 holds the provider identifier and element
         // 2 the fiscal period; the adjustment pairs start at element 3.
         for(int i =0; i < segs.Count; i++)
         {
            clsNodeD seg = segs[i];
            ProviderLevelAdjustment prov = new ProviderLevelAdjustment();
            prov.ProviderAdjustments = new List<ProviderAdjustment>();

            prov.ProviderNPI = CUtil.GetDE(seg, 1);
            prov.FiscalPeriod = CUtil.GetDE(seg, 2);

            int iDe = 3;
            // Reads up to six pairs, each made of a composite reason/ID element and the amount
            // element after it. For iPair 2 the composite is element 3 + 2*2 = 7 and the amount is
            // element 8. The last pair uses elements 13 and 14.
            for(int iPair = 0; iPair < 6; iPair++)
            {
               string adj = CUtil.GetDE(seg, iDe + iPair * 2);
               // Uses continue rather than break, so an empty pair in the middle does not stop
               // later pairs from being read.
               if (string.IsNullOrEmpty(adj)) continue;
               // Splits on the file's component delimiter and keeps the pair only when there are
               // exactly two parts, the reason code and the adjustment ID. Any other shape is
               // skipped.
               string[] adjs = adj.Split(seg.EdiFile.ComponentDeDelimiter);
               if (adjs.Length != 2) continue;

               ProviderAdjustment pa = new ProviderAdjustment();
               pa.Reason = adjs[0];
               pa.AdjustmentID = adjs[1];
               pa.Amount = CUtil.GetDeAsDecimal(seg, iDe + iPair * 2 + 1);
               prov.ProviderAdjustments.Add(pa);                
            }
            ProviderLevelAdjustments.Add(prov);
         }

      }


      #region tree view

      /// <summary>
      /// Adds one folder under ndRoot, labelled "4010-835" only for X4010_835; every other HipaaStd
      /// value is labelled "5010-835". All other nodes go under that folder.
      /// </summary>
      public void BuildTree(CEdiFile edi, TreeNode ndRoot)
      {
         string edition = edi.HipaaStd == HIPAA_STD.X4010_835 ? "4010-835" : "5010-835";
         TreeNode tree = CUi.NewFolder(edition);
         ndRoot.Nodes.Add(tree);

         // The edition variable is reused as scratch text for each label. The payment date is
         // appended only when present, in short-date form.
         edition = string.Format("Handling Code={0} Payment={1:C2}", TxnHandlingCode, PaymentAmount);
         if (PaymentDate.HasValue)
         {
            edition += " Payment Date:=" + PaymentDate.Value.ToString("d");
         }
         tree.Nodes.Add(CUi.NewItem(edition));
         tree.Nodes.Add(CUi.NewItem(string.Format("Originating Account: DFI={0}:{1} Account={2}:{3}",
            PayerDFINumberQualifier, PayerDFINumber, PayerAccountNumberQualifier, PayerAccountNumber)));

         tree.Nodes.Add(CUi.NewItem(string.Format("Receiving   Account: DFI={0}:{1} Account={2}:{3}",
            PayeeDFINumberQualifier, PayeeDFINumber, PayeeAccountNumberQualifier, PayeeAccountNumber)));

         tree.Nodes.Add(CUi.NewItem(string.Format("Trace #={0} Payer ID={1}",
            CheckOrEftNo, PayerEIN)));

         // Payer and payee names are read through Payer.Name and Payee.Provider.Name without
         // null-conditionals.
         tree.Nodes.Add(CUi.NewItem("Payer: " + Payer.Name.ToString()));
         tree.Nodes.Add(CUi.NewItem("Payee: " + Payee.Provider.Name.ToString()));

         TreeNode grp = CUi.NewFolder("Claim Groups");
         tree.Nodes.Add(grp);

         // Counters i and j produce "(n of total)" labels. The third of five groups reads "Claim
         // Group (3 of 5)". Both use post-increment, so numbering starts at 1.
         int i = 1;
         foreach (ClaimPmtGroup pmtgrp in this.ClaimPmtGroups)
         {
            edition = string.Format("Claim Group ({0} of {1}): Group ID={2} Charge={3:C2} Count={4}",
               i++, ClaimPmtGroups.Count, pmtgrp.LineNumber, pmtgrp.TotalClaimCharge, pmtgrp.TotalClaimCount);
            TreeNode grpnd = CUi.NewFolder(edition);
            grp.Nodes.Add(grpnd);

            // The TS3 and TS2 summary items appear only when the group's presence flags are set.
            // TS2 amounts are shown in currency format.
            if (pmtgrp.TS3Present)
            {
               edition = string.Format("Medicare Part A Provider Summary (TS3) ID={0} Facility={1} Fiscal Period={2} Claim Count={3} Charge={4:C2}",
                  pmtgrp.ProviderID, pmtgrp.FacilityTypeCode, pmtgrp.FiscalPeriod, pmtgrp.TotalClaimCount, pmtgrp.TotalClaimCharge);
               grpnd.Nodes.Add(CUi.NewItem(edition));
            }

            if (pmtgrp.TS2Present)
            {
               edition = string.Format("Medicare Part A Supplemental Summary (TS2) DRG={0:C2} Federal Specific={1:C2} Hospital={2:C2} Disproportionate={3:C2} Capital={4:C2} Education={5:C2}",
                  pmtgrp.TS201, pmtgrp.TS202, pmtgrp.TS203, pmtgrp.TS204, pmtgrp.TS205, pmtgrp.TS206);
               grpnd.Nodes.Add(CUi.NewItem(edition));
            }

            int j = 1;
            foreach (ClaimPmt pmt in pmtgrp.ClaimPmts)
            {
               edition = string.Format("Claim ({0} of {1}): # {2} Amount= {3:C2} Payment= {4:C2} Patient Responsible= {5:C2}",
                  j++, pmtgrp.ClaimPmts.Count, pmt.PatientControlNo, pmt.ChargeAmount, pmt.PaymentAmount, pmt.PatientResponsibleAmount);
               TreeNode claim = CUi.NewFolder(edition);
               grpnd.Nodes.Add(claim);

               // The patient part is added only when PatientName exists. The subscriber part is
               // added only when the insured name has a non-empty last name, and it reads the
               // IdCode code from that name.
               string claiminfo = "";
               if (pmt.PatientName != null)
               {
                  claiminfo = string.Format("Patient {0} {1} ", pmt.PatientName.First, pmt.PatientName.Last);
               }
               if (pmt.InsuredName != null && !string.IsNullOrEmpty(pmt.InsuredName.Last))
               {
                  string SubFmt = string.Format(" Subscriber {0} {1} # {2}",
                     pmt.InsuredName.First, pmt.InsuredName.Last, pmt.InsuredName.IdCode.Code);
                  claiminfo += SubFmt;
               }
               claim.Nodes.Add(CUi.NewItem(claiminfo));


               foreach (PmtAdjustment adj in pmt.Adjustments)
               {
                  claim.Nodes.Add(CUi.NewItem("Adjustment: " + adj.ToString()));
               }

               buildServiceLinePayment(claim, pmt);                     

            }
         }

         // PLB folders are added directly under the edition folder, after the "Claim Groups"
         // folder. There is one folder per PLB segment, and each adjustment inside it is shown
         // through its ToString.
         for(int i1 = 0; i1 < ProviderLevelAdjustments.Count; i1++)
         {
            ProviderLevelAdjustment prov = ProviderLevelAdjustments[i1];
            TreeNode tadj = CUi.NewFolder(string.Format("Provider Adjustments (PLB) NPI={0} Fiscal Period={1}", prov.ProviderNPI, prov.FiscalPeriod));
            foreach(ProviderAdjustment pa in prov.ProviderAdjustments)
            {
               tadj.Nodes.Add(CUi.NewItem(pa.ToString()));
            }
            tree.Nodes.Add(tadj);
         }
      }

      /// <summary>
      /// Takes the service-line count before the loop so each label shows "(n of total)". The
      /// service code is shown as "qualifier:code" from the adjudicated procedure code, and line
      /// adjustments are shown through their ToString.
      /// </summary>
      private void buildServiceLinePayment(TreeNode ndClaim, ClaimPmt payment)
      {
         int count = payment.ServiceLinePmts.Count;
         int i = 1;             
         foreach (ServiceLinePmt SL in payment.ServiceLinePmts)
         {
            TreeNode SLnode = CUi.NewFolder(string.Format("Service Line Payment ({0} of {1})", i++, count));
            ndClaim.Nodes.Add(SLnode);
            SLnode.Nodes.Add(CUi.NewItem(string.Format("Service code: {0}, Charged:{1:C2}, Payment:{2:C2}",
               SL.AdjudicatedPC.Qualifier + ":" + SL.AdjudicatedPC.Code, SL.ChargedAmount, SL.PaymentAmount)));
            foreach (PmtAdjustment adj in SL.Adjustments)
            {
               SLnode.Nodes.Add(CUi.NewItem("Adjustment: " + adj.ToString()));
            }
         }
         return;
      }
      #endregion tree view
   }
}
