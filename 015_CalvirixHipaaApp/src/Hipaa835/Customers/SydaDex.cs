/*
 * Flattens one or more 835 remittances into a single sheet with one table, "Claim Payments Data",
 * holding one claim row per claim payment with its service lines attached as child rows.
 * Max835Count is computed first over every file, and it fixes how many adjustment and REF columns
 * exist. Headers and cells are built separately but must stay in the same order: ClaimCols, then
 * claim adjustment columns, then ServiceCols, service adjustment columns and REF columns. The
 * per-claim ClaimPayment overload is unusable here, so callers must go through the list-based one.
 */
using Calvirix.Hipaa.App.Def;

using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Hipaa.App.Hipaa835.Customers
{
  internal class SydaDex : C835DetailBase
  {
    public SydaDex()
    {
    }

    public override bool SupportHipaaSheet
    {
      get { return true; }
    }

    /// <summary>
    /// Walks every file, payment group and claim payment in order and adds all resulting rows to
    /// one table, then attaches the headers once the rows are done.
    /// </summary>
    public override HipaaSheet ClaimPayment(List<C835> c835s, bool DuplicateRow)
    {
      // Counted across all files before any row is built, so every row gets the same adjustment
      // and REF columns, even where a claim has none of them.
      Max835Count mc = Max835Count.CountAdjustments(c835s);
      HipaaTable table = new HipaaTable(2, 1, "Claim Payments Data");
      foreach (C835 c835 in c835s)
      {
        foreach (ClaimPmtGroup group in c835.ClaimPmtGroups)
        {
          foreach (ClaimPmt pmt in group.ClaimPmts)
          {
            try
            {
              List<ObjectRow> claimRows = createClaimPayment(c835, group, pmt, mc, DuplicateRow);
              table.Rows.AddRange(claimRows);
            }
            catch (Exception e)
            {
              // Any failure aborts the whole sheet, and the new exception carries only the
              // original message prefixed with "Ex", not the original exception.
              throw new Exception("Ex" + e.Message);
            }
          }
        }
      }
      table.Columns = createColumns(mc);

      HipaaSheet sheet = new HipaaSheet() { Tables = { table } };
      return sheet;
    }

    /// <summary>
    /// Header order must mirror createClaimPayment and ServiceLinePmt cell for cell, or values land
    /// under the wrong headings.
    /// </summary>
    private List<string> createColumns(Max835Count mc)
    {
      List<string> cols = new List<string>();
      cols.AddRange(ClaimCols);
      addAdjustmentColumns(cols, mc.ClaimAdjustmentCodes);
      cols.AddRange(ServiceCols);
      addAdjustmentColumns(cols, mc.ServiceAdjustmentCodes);
      // REF columns are numbered from 1, so nMaxRefs = 2 gives "REF 1" and "REF 2"; zero adds
      // none.
      int i = 1;
      for (int j = 0; j < mc.nMaxRefs; j++)
        {
        cols.Add("REF " + i.ToString());
        i++;
        }
      return cols;
    }

    /// <summary>
    /// Three patient-responsibility codes get readable names and the rest keep their code, so
    /// "PR:2" becomes "Co-Insurance" while "CO:45" becomes "Adj CO:45".
    /// </summary>
    private static void addAdjustmentColumns(List<string> cols, List<string> AdjCodes)
    {
      foreach (string code in AdjCodes)
      {
        string col;
        switch (code)
        {
          case "PR:1": col = "Deductible"; break;
          case "PR:2": col = "Co-Insurance"; break;
          case "PR:3": col = "Co-Pay"; break;
          default: col = "Adj " + code; break;
        }
        cols.Add(col);
      }
    }

    /// <summary>
    /// Always throws, so the list-based ClaimPayment above is the only working entry point.
    /// </summary>
    internal override List<ObjectRow> ClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
    {
      throw new Exception("This class does not support this overload.");
    }

    /// <summary>
    /// Builds the claim-level cells in ClaimCols order, appends one cell per claim adjustment code,
    /// then builds the service-line rows and joins them to the claim row through AppendChildRows.
    /// </summary>
    private List<ObjectRow> createClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
    {
      ObjectRow row = new ObjectRow();

      row.Add(c835.Payer.Name.ToString());//"Payer"
      row.Add(c835.Payer.Name.IdCode.Code);//"Payer ID"
      row.Add(c835.PaymentMethodCode);// "Pmt Method"
      row.Add(c835.CheckOrEftNo);//"Check No"
      row.Add(c835.PaymentDate);//"Check Date"
      row.Add(c835.Payee.Provider.Name.ToString());//"Payee (Provider)"
      row.Add(IdOrNPI(c835.Payee.Provider.Name.IdCode));//"ID (NPI)"
      row.Add(pmt.PatientControlNo);//"Patient Control #"
      // The header list expects two cells here, the name and its ID; the same holds for the
      // insured and rendering-provider calls below.
      addNM1(row,pmt.PatientName);//"Patient", "Patient ID"
      row.Add(typeOfBill(pmt));//"Type of Bill"
      row.Add(pmt.ChargeAmount);//"Claimed"
      row.Add(pmt.AllowedAmount);//"Allowed"
      row.Add(AdjustmentAmount(pmt.Adjustments));//"Total Adjustment"
      row.Add(pmt.PatientResponsibleAmount);//"Patient Amount"
      row.Add(pmt.PaymentAmount);//"Paid Amount"
      addNM1(row, pmt.InsuredName);//"Insured", "Insured ID"
      addNM1(row, pmt.ProviderName);//"Rendering Provider", "Provider NPI"
      row.Add(pmt.ClaimStatusCode);//"Claim Status"
      row.Add(pmt.PayerClaimControlNumber);//"Payer Claim Control #"
      row.Add(remarkCodes(pmt.RemarkCodes)); //"CARC Codes"
      // Adds cells in mc.ClaimAdjustmentCodes order, the same order addAdjustmentColumns used for
      // the headers.
      row.Cells.AddRange(addAdjustments(pmt.Adjustments, mc.ClaimAdjustmentCodes).Cells);
      int nLine = 1;
      List<ObjectRow> serviceLines = new List<ObjectRow>();
      // A claim with no service lines still gets one placeholder child row, numbered 0, so its
      // service dates appear.
      if (pmt.ServiceLinePmts.Count > 0)
      {
        foreach (ServiceLinePmt sl in pmt.ServiceLinePmts)
        {
          serviceLines.Add(ServiceLinePmt(pmt, nLine++, sl, mc));
        }
      }
      else
      {
        serviceLines.Add(ServiceLinePmt(pmt, 0, null, mc));
      }
      return row.AppendChildRows(serviceLines, DuplicateRow);
    }

    private ObjectRow ServiceLinePmt(ClaimPmt claim, int nLine, ServiceLinePmt sl, Max835Count mc)
    {
      ObjectRow row = new ObjectRow();
      // The placeholder has exactly as many cells as a real line: 1 + 6 nulls + 2 dates fill the
      // first nine ServiceCols.
      if (sl == null)
      {
        //svc-line
        row.Add(nLine.ToString());
        for (int i = 0; i < 6; i++)
          row.Add(null);
        row.Add(claim.ServiceStartDate);
        row.Add(claim.ServiceEndDate);
        // Covers Revenue Code, Unit Paid and RARC Codes plus every service adjustment and REF
        // column; with 2 adjustment codes and 1 REF that is 6 nulls.
        for (int i = 0; i < 3+mc.ServiceAdjustmentCodes.Count+mc.nMaxRefs; i++)
          row.Add(null);
        return row;
      }
      row.Add(nLine.ToString());
      ProcedureCode pc = sl.AdjudicatedPC;
      row.Add(pc.Qualifier + ":" + pc.Code);//"Proc Code"
      row.Add(pc.Modifiers2String());//"Modifiers"
      row.Add(sl.ChargedAmount);//"Claimed"
      row.Add(sl.AllowedAmount);//"Allowed"
      row.Add(AdjustmentAmount(sl.Adjustments));//"Total Adjustment"
      row.Add(sl.PaymentAmount);//"Paid"
      // Missing line dates are filled from the claim and written back onto the service line object
      // itself, not just into the row.
      if (!sl.ServiceStartDate.HasValue) sl.ServiceStartDate = claim.ServiceStartDate;
      if (!sl.ServiceEndDate.HasValue) sl.ServiceEndDate = claim.ServiceEndDate;
      row.Add(sl.ServiceStartDate);//"Svc StartDate"
      row.Add(sl.ServiceEndDate);//"Svc End Date"
      row.Add(sl.NubcRevenueCode); // "Revenue Code"
      // A missing paid unit count shows as an empty string rather than null.
      string sUoS = (!sl.PaidUoS.HasValue) ? "" : sl.PaidUoS.ToString();
      row.Add(sUoS);//"Unit Paid"
      row.Add(sl.RemarkCodes.ToString()); //"RARC Codes"
      row.Cells.AddRange(addAdjustments(sl.Adjustments, mc.ServiceAdjustmentCodes).Cells);
      for (int i = 0; i < mc.nMaxRefs; i++)
      {
        if (i < sl.REFs.Count)
          row.Add(sl.REFs[i].ToString());
        else
          row.Add(null);
      }
      return row;
    }
    
    /// <summary>
    /// One cell per column code, in column order, whether or not this claim or line has that
    /// adjustment.
    /// </summary>
    private ObjectRow addAdjustments(List<PmtAdjustment> adjustments, List<string> AdjColumns)
    {
      ObjectRow adjVoRow = new ObjectRow();
      foreach (string col in AdjColumns)
      {
        adjVoRow.Add(getAdjAmount(adjustments, col));
      }
      return adjVoRow;
    }
    /// <summary>
    /// Matches on "GroupCode:ReasonCode" and keeps only the first hit: an adjustment CO/45 of 12.50
    /// fills column "CO:45" with 12.50, and columns with no match get null.
    /// </summary>
    private object getAdjAmount(List<PmtAdjustment> adjustments, string col)
    {
      decimal? amt = null;
      foreach (PmtAdjustment adj in adjustments)
      {
        if (col == adj.GroupCode + ":" + adj.ReasonCode)
        {
          amt = adj.Amount;
          break;
        }
      }
      return amt;
    }

    /// <summary>
    /// Returns null only when both parts are missing; otherwise it concatenates them, so "13" and
    /// "1" give "131", and "13" with no frequency code gives "13".
    /// </summary>
    private
      string typeOfBill(ClaimPmt claim)
      {
        if (claim.FacilityTypeCode == null && claim.FrequencyCode == null) return null;
        return (claim.FacilityTypeCode + claim.FrequencyCode);
      }

    /// <summary>
    /// These 23 headers line up one to one with the claim cells added in createClaimPayment.
    /// </summary>
    private static List<string> ClaimCols = new List<string>()
    {
      "Payer", "Payer ID", "Pmt Method", "Check No", "Check Date",
      "Payee (Provider)", "ID (NPI)", "Patient Control #",
      "Patient", "Patient ID", "Type of Bill", "Claimed", "Allowed", "Total Adjustment",
      "Patient Amount","Paid Amount",
      "Insured", "Insured ID","Rendering Provider", "Provider NPI",
      "Claim Status","Payer Claim Control #","CARC Codes"
    };
    /// <summary>
    /// These 12 headers match ServiceLinePmt's cells, which the placeholder row's 1 + 6 + 2 + 3
    /// count also relies on.
    /// </summary>
    private static List<string> ServiceCols = new List<string>()
    {
       "Service Line #","Proc Code","Modifiers","Claimed","Allowed","Total Adjustment","Paid",
       "Svc Start","Svc End","Revenue Code","Unit Paid","RARC Codes"
    };
  }
}
