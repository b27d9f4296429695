/*
 * Builds a one-table sheet of claim payments from 835 data. Each claim payment becomes a header
 * row of payer, patient, corrected patient, insured and paid-date cells. Child rows under it come
 * from GetAdjustment: claim-level adjustments first, then the adjustments of all service lines.
 * The header cells and the six adjustment cells per child row follow the fixed ClaimCols order.
 * Column names are set once, after all rows are built.
 */
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.App.Def;

namespace Calvirix.Hipaa.App.Hipaa835.Customers
{
  class CYVIREL835R2 : C835DetailBase
  {

    /// <summary>
    /// The order must match the cells added by createClaimPayment and GetAdjustment: the header
    /// cells first, then three claim-level and three line-level adjustment columns.
    /// </summary>
    static List<string> ClaimCols = new List<string>()
      {"Payer", "Payer ID", "Payer Ctrl No","Addl Payer ID","Filing Indicator",
        "Patient", "Patient Ctrl No", "Corrected Patient", "Corrected Patient ID",
        "Insured" , "Insured ID",
        "Claim Paid Date",
        "Claim Group Code", "Claim Reason Codes", "Claim Amount",
        "Line Group Code", "Line Reason Codes", "Line Amount"};

    public CYVIREL835R2() { }

    public override bool SupportHipaaSheet { get { return true; } }

    /// <summary>
    /// Claim payment details as listed on the cs sample
    /// Due to its chained named structure, it does not apply the framework
    /// </summary>
    public override HipaaSheet ClaimPayment(List<C835> c835s, bool DuplicateRow)
    {
      HipaaTable table = new HipaaTable(2, 1, "Claim Payments Data");

      foreach (C835 tmp in c835s)
      {
        foreach (ClaimPmtGroup group in tmp.ClaimPmtGroups)
        {
          foreach (ClaimPmt pmt in group.ClaimPmts)
          {
            try
            {
              // Any failure is rethrown as a plain Exception whose message is "Ex" followed by the
              // original message, without the original as inner exception.
              List<ObjectRow> ClaimPayment = createClaimPayment(tmp, group, pmt,DuplicateRow);
              table.Rows.AddRange(ClaimPayment);
            }
            catch (Exception ex)
            { throw new Exception("Ex" + ex.Message); }
          }
        }
      }
      table.Columns = ClaimCols;
      return new HipaaSheet { Tables = { table } };
    }

    // This call overrides conditioned on the subclasses
    internal override List<ObjectRow> ClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
    {
      // Only the list-based ClaimPayment works in this class; this per-claim overload throws on
      // every call.
      throw new Exception("This class does not support this overload.");      
    }
    private List<ObjectRow> createClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, bool DuplicateRow)
    {
      ObjectRow header = new ObjectRow();

      // Cells are added in ClaimCols order from Payer through Claim Paid Date, so the child rows'
      // adjustment cells fall under the last six columns.
      header.Add(c835.Payer.Name.ToString());
      header.Add(c835.Payer.Name.IdCode.Code);
      header.Add(pmt.PayerClaimControlNumber);
      header.Add(CYVIREL835R1.AddlPayerIDs(c835?.Payer));
      header.Add(pmt.FilingCode);
      header.Add(pmt.PatientName?.ToString());
      header.Add(pmt.PatientControlNo);
      addNM1(header, pmt.CorrectedPatientOrInsuredName);
      addNM1(header, pmt.InsuredName);

      header.Add(c835.PaymentDate?.ToShortDateString());
      var rows = GetAdjustment(pmt);

      // Passes true rather than DuplicateRow, so the DuplicateRow argument given to ClaimPayment
      // has no effect here.
      return header.AppendChildRows(rows, true);
    }


    List<ObjectRow> GetAdjustment(ClaimPmt pmt)
    {
      var cols = new List<ObjectRow>();
      // Each claim-level adjustment fills the three Claim columns and pads the three Line columns
      // with null; a null Adjustments list adds no rows.
      if (pmt.Adjustments != null)
      { 
        foreach (PmtAdjustment tmp in pmt.Adjustments)
        {
          ObjectRow adj = new ObjectRow();
          adj.Add(tmp.GroupCode);
          adj.Add(tmp.ReasonCode);
          adj.Add(tmp.Amount?.ToString());
          for (int i = 0; i < 3; i++)
            adj.Add(null);
          cols.Add(adj);
        }
      }
      var linAdj = GetLineAdjustment(pmt);
      // A claim with no claim or line adjustments still gets one child row, an ObjectRow(6)
      // covering the six adjustment columns.
      if (cols.Count == 0 && linAdj.Count == 0)
        cols.Add(new ObjectRow(6));
      else
        cols.AddRange(linAdj);
      return cols;

    }

    /// <summary>
    /// Gathers adjustments that share a GroupCode into parallel lists of reason codes, amounts and
    /// quantities, which ToString joins with commas by format letter.
    /// </summary>
    class AdjGroup : IFormattable
    {
      public string GroupCode { get; set; }
      public List<string> ReasonCodes { get; set; } = new List<string>();
      public List<decimal?> Amounts { get; set; } = new List<decimal?>();
      public List<double?> Qtys { get; set; } = new List<double?>();
      public static List<AdjGroup> GetGroup(List<PmtAdjustment> Adj)
      {
        var groups = new Dictionary<string, AdjGroup>();
        foreach (PmtAdjustment tmp in Adj)
        {
          AdjGroup group = null;
          // The first adjustment with a GroupCode creates its group and later ones append to it,
          // so CO/45 and CO/253 give one CO group whose "R" text is "45,253"; a null GroupCode
          // makes the dictionary lookup throw.
          if(groups.ContainsKey(tmp.GroupCode))
            group = groups[tmp.GroupCode];
          else
          { 
            group = new AdjGroup() { GroupCode = tmp.GroupCode };
            groups.Add(tmp.GroupCode, group);
          }
          group.ReasonCodes.Add(tmp.ReasonCode);
          group.Amounts.Add(tmp.Amount);
          group.Qtys.Add(tmp.Quantity);
        }
        var list = new List<AdjGroup>();
        foreach(var tmp in groups)
          list.Add(tmp.Value);
        return list;
      }

      public string ToString(string format, IFormatProvider formatProvider)
      {
        string s = null;
        switch(format)
        {
          case "R":
          case "r":
            foreach (string tmp in ReasonCodes)
            {
              if(s != null)
                s += ",";
              s += tmp;
            }
            break;
          case "A":
          case "a":
            foreach (var tmp in Amounts)
            {
              if(s != null)
                s += ",";
              // A null entry adds nothing, and a leading null adds no comma either, so amounts
              // [null, 10] give "10" while [10, null] give "10,"; an empty list gives null.
              s += (tmp == null) ? null : tmp.Value.ToString();
            }
            break;
          case "Q":
          case "q":
            foreach (var tmp in Qtys)
            {
              if (s != null)
                s += ",";
              s += (tmp == null) ? null : tmp.Value.ToString();
            }
            break;
          default:
            // Any other format, including null, falls back to the parameterless ToString.
            s = ToString();
            break;
        }
        return s;
      }

    }


    List<ObjectRow> GetLineAdjustment(ClaimPmt pmt)
    {
      List<PmtAdjustment> adjs = new List<PmtAdjustment>();
      // Adjustments from every service line are merged into one list, so the resulting rows do not
      // show which line each came from.
      foreach (ServiceLinePmt tmp in pmt.ServiceLinePmts)
      {
        adjs.AddRange(tmp.Adjustments);
      }
      List<ObjectRow> rows = new List<ObjectRow>();
      foreach (PmtAdjustment tmp in adjs)
      {
        // Built with 3 and then given group, reason and amount, the counterpart of claim rows that
        // put their three nulls last, so line values sit under the Line columns.
        ObjectRow adj = new ObjectRow(3);
        adj.Add(tmp.GroupCode);
        adj.Add(tmp.ReasonCode);
        adj.Add(tmp.Amount?.ToString());
        rows.Add(adj);
      }

      return rows;


    }
  }
}
