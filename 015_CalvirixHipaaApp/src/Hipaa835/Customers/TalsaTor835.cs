/*
 * Builds claim and service-line rows for an 835 detail report in this layout: one claim row per
 * claim payment, carrying the source file name, tax ID and MRN, with one child row per service
 * line. Adjustment cells are sized by the adjustment counts in Max835Count, and REF cells are
 * padded to nMaxRefs, so rows across claims stay the same width.
 */
using Calvirix.Hipaa.App.Def;

using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Calvirix.Hipaa.App.Hipaa835.Customers
{
  internal class TalsaTor835 : C835DetailBase
  {
    /// <summary>
    /// Copies the static header lists into the inherited f and g, so later changes to f or g leave
    /// ClaimCols and ServiceCols untouched.
    /// </summary>
    public TalsaTor835()
    {
      f = new List<string>(ClaimCols);
      g = new List<string>(ServiceCols);
    }

    /// <summary>
    /// Cell order must follow ClaimCols, and the service-line rows follow ServiceCols.
    /// </summary>
    internal override List<ObjectRow> ClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
    {
      ObjectRow claim = new ObjectRow();
      claim.Add(getFilename(c835));//"File name"
      claim.Add(c835.CheckOrEftNo);//"Check #"
      claim.Add(c835.PaymentDate);//"Check Date"
      claim.Add(c835.Payer.Name.ToString());//"Payer"
      claim.Add(c835.Payer.Name.IdCode.Code);//"Payer ID"
      claim.Add(c835.Payee.Provider.Name.ToString());//"Provider"
      claim.Add(c835.Payee.Provider.Name.IdCode.Code);//"NPI"
      claim.Add(taxID(c835.Payee));//"Tax ID"
      // Type of bill. Unlike SydaDex, this gives an empty string rather than null when both parts
      // are missing.
      claim.Add(pmt.FacilityTypeCode + pmt.FrequencyCode);
      //              "TOB"
      claim.Add(pmt.PatientControlNo);//"Patient Control"
      claim.Add(pmt.ChargeAmount);//      "Claim Amount"
      claim.Add(pmt.PaymentAmount);//    "Paid Amount"
      claim.Add(pmt.PatientResponsibleAmount);//"Patient Amount"
      claim.Add(pmt.PayerClaimControlNumber);//"VA CCN"
      // Three nulls keep later cells in place when the patient name is absent.
      if (pmt.PatientName != null)
      {
        claim.Add(pmt.PatientName.Last); //"Patient Last"
        claim.Add(pmt.PatientName.First); //"Patient First"
        claim.Add(pmt.PatientName.IdCode.Code); //"Patient ID"
      }
      else
      {
        for (int x = 0; x < 3; x++)
          claim.Add(null);
      }
      claim.Add(pmt.ServiceStartDate);// "ERA Begin"
      claim.Add(pmt.ServiceEndDate);//"ERA End"
      claim.Add(claimReceivedDate(pmt));//"Claim Rcved"
      claim.Add(pmt.ClaimStatusCode);//"Claim Status"
      claim.Add(pmt.AllowedAmount);//"Claim Allowed"

      // MRN,
      claim.Add(GetMedicalRecordNumber(pmt.REFs));

      // Claim adjustment cells are sized by mc.nMaxClaimAdj rather than listed per code.
      claim.Cells.AddRange(adjustments(pmt.Adjustments, mc.nMaxClaimAdj).Cells);

      List<ObjectRow> svcLineRows = new List<ObjectRow>();
      int nLine = 1;
      // A claim with no service lines gets no child rows here, unlike SydaDex.
      foreach (ServiceLinePmt spmt in pmt.ServiceLinePmts)
      {
        svcLineRows.Add(ServiceLinePmt(nLine++, spmt, mc.nMaxServiceAdj, mc.nMaxRefs));
      }
      return claim.AppendChildRows(svcLineRows, DuplicateRow);
    }

    /// <summary>
    /// Dates are used as given: unlike SydaDex, missing line dates are not taken from the claim.
    /// </summary>
    internal override ObjectRow ServiceLinePmt(int nLine, ServiceLinePmt sl, int nMaxAdjustments, int nMaxRefs)
    {
      ObjectRow claimlineRow = new ObjectRow();
      claimlineRow.Add(nLine.ToString());//"Line #"
      ProcedureCode pc = sl.AdjudicatedPC;
      // The "HC" qualifier is dropped and any other is kept as a prefix: "HC"/"99213" gives
      // "99213", while "AD"/"X1" gives "AD:X1".
      if (pc.Qualifier == "HC")
        claimlineRow.Add(pc.Code);//"Proc Code"
      else
        claimlineRow.Add(pc.Qualifier + ":" + pc.Code);//"Proc Code"
      claimlineRow.Add(pc.Modifiers2String());//"Modifiers"
      claimlineRow.Add(sl.ChargedAmount);//"Charged"
      claimlineRow.Add(sl.AllowedAmount);//"Allowed"
      claimlineRow.Add(sl.PaymentAmount);//"Paid"
      claimlineRow.Add(sl.NubcRevenueCode); // "Revenue Code"
      // Uses the original unit count, not the paid one, and shows an empty string when it is
      // missing.
      string sUoS = (!sl.OriginalUoS.HasValue) ? "" : sl.OriginalUoS.ToString();
      claimlineRow.Add(sUoS);//"Unit"
      claimlineRow.Add(sl.ServiceStartDate);//"Svc Begin" 
      claimlineRow.Add(sl.ServiceEndDate);//"Svc End"
      claimlineRow.Add(sl.RemarkCodes.ToString());//"Remark Code"

      claimlineRow.Cells.AddRange(adjustments(sl.Adjustments, nMaxAdjustments).Cells);
      // Pads to nMaxRefs: a line with 1 REF when the maximum is 3 gets one value and two nulls.
      for (int i = 0; i < nMaxRefs; i++)
      {
        if (i < sl.REFs.Count)
          claimlineRow.Add(sl.REFs[i].ToString());
        else
          claimlineRow.Add(null);
      }
      return claimlineRow;
    }
    /// <summary>
    /// Returns the code of the first provider ID qualified "TJ", or an empty string when none is
    /// found or the payee or provider is null.
    /// </summary>
    private object taxID(USPayee payee)
    {
      string result = "";
      if (payee != null && payee.Provider != null)
      {
        foreach (QuoteCode qualcode in payee.Provider.OtherIDs.Codes)
        {
          if (qualcode.Qualifier == "TJ")
          {
            result = qualcode.Code;
            break;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Keeps only the file-name part of the source EDI file's path, and gives an empty string for a
    /// null remittance.
    /// </summary>
    private string getFilename(C835 c835)
    {
      if (c835 != null)
        return Path.GetFileName(c835.ST.EdiFile.Name);
      return "";
    }

    /// <summary>
    /// The first 23 headers match the claim cells one to one; the last three cover only the first
    /// claim adjustment slot.
    /// </summary>
    private static List<string> ClaimCols = new List<string>()
    {
      "File name","Check #","Check Date","Payer","Payer ID","Provider","NPI", "Tax ID", "TOB", "Patient Acc (Control) #", "Claim Amount",   "Paid Amount", "Patient Amount" ,
      "VA CCN (Payer ctrl #)","Patient Last","First","Patient (Insured) ID","ERA Begin","ERA End","Claim Rcved",           "Claim Status" ,"Claim Allowed", "MRN",
       "Claim Adj 1","Amount 1","Qty 1"
    };
    /// <summary>
    /// The first 11 headers match ServiceLinePmt's fixed cells, followed by the first line
    /// adjustment slot.
    /// </summary>
    private static List<string> ServiceCols = new List<string>()
    {
       "Line #","Proc Code","Modifiers", "Charged", "Allowed", "Paid", "Revenue Code", "Unit", "Svc Begin", "Svc End",  "Remark Code",
       "Line Adj 1","Amount 1","Qty 1"
    };
  }
}
