/*
 * Builds a one-table sheet of claim payments from 835 data. Each claim row carries fixed claim
 * cells followed by one amount per claim adjustment code. Its child rows, one per service line,
 * carry fixed service cells, one amount per service adjustment code and a run of REF cells.
 * Max835Count is computed over all input first, and both createColumns and the row builders walk
 * its code lists and REF count in the same order. Because of that shared order, headers and cells
 * line up across every claim.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.App.Def;

namespace Calvirix.Hipaa.App.Hipaa835.Customers
{
  class Garvivik835 : C835DetailBase
  {
    /// <summary>
    /// Fixed leading claim columns; claim adjustment columns, ServiceCols, service adjustment
    /// columns and REF columns follow, in that order.
    /// </summary>
    static List<string> ClaimCols = new List<string>()
      {
        "Check Number", "Payment Date", 
        "Payer", "Payer ID", "Payee (Provider)", "ID (NPI)",
        "Patient Control #", "Patient", "Patient ID", "Type of Bill",
        "Claimed", "Allowed", "Total Adjustment", "Patient Amount", "Paid Amount",
        "Insured", "Insured ID", "Rendering Provider", "Provider NPI",
        "Claim Status", "Payer Claim Control #", "Remark Code"
      };

      static List<string> ServiceCols = new List<string>()
        {
          "Service Line #", 
          "Proc Code", "Modifiers", "Claimed", "Allowed", "Total Adjustment", "Paid",
          "Svc Start", "Svc End", "Revenue Code", "Unit Paid", "Remark Code"
        };


    public Garvivik835() { }

    public override bool SupportHipaaSheet { get { return true; } }

    /// <summary>
    /// Claim payment details as listed on the cs sample
    /// Due to its chained named structure, it does not apply the framework
    /// </summary>
    public override HipaaSheet ClaimPayment(List<C835> c835s, bool DuplicateRow)
    {
      // Counted before any row is built, so every row uses the same adjustment code lists and REF
      // count.
      Max835Count mc = Max835Count.CountAdjustments(c835s);

      HipaaTable table= new HipaaTable(2, 1, "Claim Payments Data");
      foreach (C835 tmp in c835s)
      {
        foreach (ClaimPmtGroup group in tmp.ClaimPmtGroups)
        {
          foreach (ClaimPmt pmt in group.ClaimPmts)
          {
            try
            {
              // Failures are rethrown as a plain Exception with "Ex" before the original message.
              List<ObjectRow> ClaimPayment = createClaimPayment(tmp, group, pmt,mc, DuplicateRow);
              table.Rows.AddRange(ClaimPayment);
            }
            catch (Exception ex)
            { throw new Exception("Ex" + ex.Message); }
          }
        }
      }
      table.Columns = createColumns(mc);
      return new HipaaSheet { Tables = { table } };

    }

    /// <summary>
    /// Mirrors the row layout: claim columns, claim adjustment codes, service columns, service
    /// adjustment codes, then REF columns.
    /// </summary>
    private List<string> createColumns(Max835Count mc)
    {
      List<string> cols = new List<string>();
      cols.AddRange(ClaimCols);
      addAdjustmentColumns(cols, mc.ClaimAdjustmentCodes);
      cols.AddRange(ServiceCols);
      addAdjustmentColumns(cols, mc.ServiceAdjustmentCodes);
      int refNo = 1;
      // Numbered from 1, e.g. nMaxRefs 2 gives "REF 1" and "REF 2".
      for (int i = 0; i < mc.nMaxRefs;i++)
      {
        cols.Add("REF " + refNo.ToString());
        refNo++;
      }
      return cols;

    }

    private static void addAdjustmentColumns(List<string> cols, List<string> AdjCodes)
    {
      foreach (var tmp in AdjCodes)
      {
        string AdjColumn;
        // Codes are "Group:Reason" strings; PR:1, PR:2 and PR:3 get named headers, anything else
        // reads as, e.g., "Adj CO:45".
        switch (tmp)
        {
          case "PR:1":
            AdjColumn = "Deductible";
            break;
          case "PR:2":
            AdjColumn = "Co-Insurance";
            break;
          case "PR:3":
            AdjColumn = "Co-Pay";
            break;
          default:
            AdjColumn = "Adj " + tmp;
            break;
        }
        cols.Add(AdjColumn);
      }
    }

    // This calls overrides conditioned on the subclasses
    internal override List<ObjectRow> ClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
    {
      // Only the list-based ClaimPayment works here; this overload throws on every call.
      throw new Exception("This class does not support this overload.");
    }
    private List<ObjectRow> createClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
    {
      ObjectRow r = new ObjectRow();
      // Cells are added in ClaimCols order through "Remark Code".
      r.Add(c835.CheckOrEftNo);
      r.Add(c835.PaymentDate?.ToString("d"));
      r.Add(c835.Payer.Name.ToString());
      r.Add(c835.Payer.Name.IdCode.Code);
      r.Add(c835.Payee.Provider.Name.ToString());
      r.Add(IdOrNPI(c835.Payee.Provider.Name.IdCode));

      r.Add(pmt.PatientControlNo);
      addNM1(r, pmt.PatientName);

      r.Add(typeOfBill(pmt));
      r.Add(pmt.ChargeAmount);
      r.Add(pmt.AllowedAmount);
      r.Add(AdjustmentAmount(pmt.Adjustments));
      r.Add(pmt.PatientResponsibleAmount);
      r.Add(pmt.PaymentAmount);
      addNM1(r, pmt.InsuredName);
      addNM1(r, pmt.ProviderName);
      r.Add(pmt.ClaimStatusCode);
      r.Add(pmt.PayerClaimControlNumber);
      r.Add(remarkCodes(pmt.RemarkCodes));

      // Claim adjustment cells follow "Remark Code", one per code in mc.ClaimAdjustmentCodes,
      // matching the headers addAdjustmentColumns made from that list.
      r.Cells.AddRange(addAdjustments(pmt.Adjustments, mc.ClaimAdjustmentCodes).Cells);

      int id = 1;
      List<ObjectRow> items = new List<ObjectRow>();
      // Service lines are numbered from 1; a claim without any gets one placeholder line numbered
      // 0, filled from the claim's service dates.
      if (pmt.ServiceLinePmts.Count > 0)
      {
        foreach (var sl in pmt.ServiceLinePmts)
        {
          items.Add(ServiceLinePmt(pmt, id++, sl,mc));
        }
      }
      else
        items.Add(ServiceLinePmt(pmt, 0, null,mc));

      return r.AppendChildRows(items, DuplicateRow);

    }

    ObjectRow ServiceLinePmt(ClaimPmt claim, int nLine, ServiceLinePmt sl, Max835Count mc)
    {
      var item = new ObjectRow();
      if (sl == null)
      {
        item.Add(nLine.ToString());
        // The six nulls fill Proc Code through Paid.
        for (int i = 0; i < 6; i++)
          item.Add(null);
        item.Add(claim.ServiceStartDate);
        item.Add(claim.ServiceEndDate);
        // Covers Revenue Code, Unit Paid, Remark Code, the service adjustment columns and the REF
        // columns, e.g. 2 codes and 1 REF give 3+2+1=6 nulls.
        for (int i = 0; i < 3 + mc.ServiceAdjustmentCodes.Count + mc.nMaxRefs; i++)
          item.Add(null);
        return item;
      }
      item.Add(nLine.ToString());
      var pc = sl.AdjudicatedPC;
      item.Add(pc.Qualifier + ":" + pc.Code);
      item.Add(pc.Modifiers2String());

      item.Add(sl.ChargedAmount);
      item.Add(sl.AllowedAmount);
      item.Add(AdjustmentAmount(sl.Adjustments));
      item.Add(sl.PaymentAmount);
      // Missing line dates take the claim's dates and are written back onto sl, so the service
      // line object keeps them after this call.
      if (!sl.ServiceStartDate.HasValue)
        sl.ServiceStartDate = claim.ServiceStartDate;
      if (!sl.ServiceEndDate.HasValue)
        sl.ServiceEndDate = claim.ServiceEndDate;
      item.Add(sl.ServiceStartDate);
      item.Add(sl.ServiceEndDate);
      item.Add(sl.NubcRevenueCode);
      // An empty string rather than null when no paid units are given.
      string unit = (!sl.PaidUoS.HasValue) ? "" : sl.PaidUoS.ToString();
      item.Add(unit);

      item.Add(sl.RemarkCodes.ToString());
      item.Cells.AddRange(addAdjustments(sl.Adjustments, mc.ServiceAdjustmentCodes).Cells);


      // Takes the first nMaxRefs REFs and pads with null, e.g. nMaxRefs 3 and one REF give the REF
      // text, null, null.
      for (int i = 0; i < mc.nMaxRefs; i++)
      {
        if (i < sl.REFs.Count)
          item.Add(sl.REFs[i].ToString());
        else
          item.Add(null);
      }

      return item;

    }

    ObjectRow addAdjustments(List<PmtAdjustment> adjustments, List<string> AdjColumns)
    {
      var row = new ObjectRow();
      // One cell per code, in the same order addAdjustmentColumns used for the headers.
      foreach (var tmp in AdjColumns)
      {
        row.Add(getAdjAmount(adjustments, tmp));
      }
      return row;
    }

    object getAdjAmount(List<PmtAdjustment> adjustments, string col)
    {
      decimal? amount = null;
      // Matches on "Group:Reason"; the first matching adjustment wins and later duplicates are
      // ignored, and with no match the cell is null.
      foreach (var tmp in adjustments)
      {
        string adjCol = tmp.GroupCode + ":" + tmp.ReasonCode;
        if (col == adjCol)
        {
          amount = tmp.Amount;
          break;
        }
      }
      return amount;
    }

    string typeOfBill(ClaimPmt claim)
    {
      // Concatenates, with a null part read as empty: "11" and "1" give "111", while "11" and null
      // give "11".
      if (claim.FacilityTypeCode == null && claim.FrequencyCode == null)
        return null;
      return claim.FacilityTypeCode + claim.FrequencyCode;
    }


  }



}
