/*
 * Flattens a parsed 837 claim file into export rows whose cells line up with the header list built
 * by Columns. Export descends billing provider → subscriber → patient → claim → service line →
 * other-payer line adjudication, each level adding its own cells and attaching child rows through
 * ObjectRow.AppendChildRows. Names and addresses are split into separate last/first/middle and
 * two-line address cells, read through null-conditional access so missing parts become null cells.
 * Claims also carry a reference number found by DCN and the type of bill. MaxCount pads the ICD
 * and adjustment columns so every row has the same width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.Segment;

namespace Calvirix.Hipaa.App.Hipaa837.Customers.LANRIVAN
{
    class H837 : H837Base
    {
        /// <summary>
        /// Header list: claim headers, one ICD header per MaxICD, service-line headers, and
        /// adjudication headers with Reason/Amount pairs only when HasAdjudicationByOtherPayer is
        /// set, the same flag ServiceLines checks.
        /// </summary>
        internal override List<string> Columns(MaxCount maxCounts)
        {
            var results = new List<string>();

            results.AddRange(_ClaimColumns);

            for (var i = 1; i <= maxCounts.MaxICD; i++)
            {
                results.Add("ICD (HI) " + i);
            }

            results.AddRange(_ServiceLineColumns);

            if (maxCounts.HasAdjudicationByOtherPayer)
            {
                results.AddRange(_AdjudicationByOther);

                for (var i = 1; i <= maxCounts.MaxAdjudicationAdjustment; i++)
                {
                    results.Add("Reason " + i);
                    results.Add("Amount " + i);
                }
            }

            return results;
        }

        /// <summary>
        /// Starts the top row with submitter and receiver names and attaches the rows of every
        /// billing provider.
        /// </summary>
        internal override List<ObjectRow> Export(C837 c837, MaxCount maxCounts, bool DuplicateRow)
        {
            var or = new ObjectRow();
            or.Cells.Add(c837.Submitter.ToString("N"));
            or.Cells.Add(c837.Receiver.ToString("N"));

            var childRows = new List<ObjectRow> { };
            foreach (var bp in c837.BillingProviders)
            {
                childRows.AddRange(BP(bp, maxCounts, DuplicateRow));
            }

            return or.AppendChildRows(childRows, DuplicateRow);
        }

        /// <summary>
        /// Nine cells: name parts, both address lines, city, state, zip and NPI; a null provider,
        /// name or address yields null cells.
        /// </summary>
        List<ObjectRow> BP(BillingProvider bp, MaxCount maxCounts, bool DuplicateRow)
        {
            var or = new ObjectRow();
            or.Cells.Add(bp.Provider?.Name?.Last);
            or.Cells.Add(bp.Provider?.Name?.First);
            or.Cells.Add(bp.Provider?.Name?.Middle);
            or.Cells.Add(bp.Provider?.Address?.Address);
            or.Cells.Add(bp.Provider?.Address?.Address2);
            or.Cells.Add(bp.Provider?.Address?.City);
            or.Cells.Add(bp.Provider?.Address?.State);
            or.Cells.Add(bp.Provider?.Address?.Zip);             
            or.Cells.Add(bp.Provider?.NPI);

            var childRows = new List<ObjectRow> { };
            foreach (var sub in bp.Subscribers)
            {
                childRows.AddRange(Subscriber(sub, maxCounts, DuplicateRow));
            }

            return or.AppendChildRows(childRows, DuplicateRow);
        }

        /// <summary>
        /// Twelve cells in the order of the subscriber headers, including the group policy number
        /// and payer, followed by the rows of each patient.
        /// </summary>
        List<ObjectRow> Subscriber(Subscriber sub, MaxCount maxCounts, bool DuplicateRow)
        {
            var or = new ObjectRow();

            or.Add(sub.Person?.Name?.Last);
            or.Add(sub.Person?.Name?.First);
            or.Add(sub.Person?.Name?.Middle);
            or.Add(sub.Person?.Address?.Address);
            or.Add(sub.Person?.Address?.Address2);
            or.Add(sub.Person?.Address?.City);
            or.Add(sub.Person?.Address?.State);
            or.Add(sub.Person?.Address?.Zip);
            or.Add(sub.Person?.Name?.IdCode?.Code);
            or.Add(sub.GroupPolicyNumber);
            or.Add(sub.Payer?.ToString("N"));
            or.Add(sub.Payer?.Name?.IdCode?.ToString());

            var childRows = new List<ObjectRow> { };
            foreach (var pat in sub.Patients)
            {
                childRows.AddRange(Patient(pat, maxCounts, DuplicateRow));
            }

            return or.AppendChildRows(childRows, DuplicateRow);
        }

        /// <summary>
        /// Eleven cells for the patient, ending with sex, date of birth and relationship code, then
        /// the rows of each claim.
        /// </summary>
        List<ObjectRow> Patient(Patient pat, MaxCount maxCounts, bool DuplicateRow)
        {
            var or = new ObjectRow();
            or.Add(pat.Person?.Name?.Last);
            or.Add(pat.Person?.Name?.First);
            or.Add(pat.Person?.Name?.Middle);
            or.Add(pat.Person?.Address?.Address);
            or.Add(pat.Person?.Address?.Address2);
            or.Add(pat.Person?.Address?.City);
            or.Add(pat.Person?.Address?.State);
            or.Add(pat.Person?.Address?.Zip);
            or.Add(pat.Person?.Gender);
            // Date of birth text comes from the patient's own ToString with the "DOB" format.
            or.Add(pat.ToString("DOB"));
            or.Add(pat.RelationshipCode);

            var childRows = new List<ObjectRow> { };
            foreach (var claim in pat.Claims)
            {
                childRows.AddRange(Claim(claim, maxCounts, DuplicateRow));
            }

            return or.AppendChildRows(childRows, DuplicateRow);
        }

        /// <summary>
        /// Claim cells follow the last six claim headers: control number, total charge, DCN, type
        /// of bill, rendering provider and NPI.
        /// </summary>
        List<ObjectRow> Claim(Claim claim, MaxCount maxCounts, bool DuplicateRow)
        {
            var or = new ObjectRow();
            or.Add(claim.PatientControlNo);
            or.Add(claim.TotalCharge);
            or.Add(DCN(claim));
            or.Add(claim.TypeOfBill);
            
            string rendProvLast, rendProvNPI;
            claim.GetRenderingProviderInfo(out rendProvLast, out rendProvNPI);
            or.Add(rendProvLast);
            or.Add(rendProvNPI);

            // Pads diagnosis codes to MaxICD with nulls so every claim row has the same width;
            // codes past MaxICD are not written.
            for (var i = 0; i < maxCounts.MaxICD; i++)
            {
                if (i < claim.DiagCodes.Count)
                {
                    or.Add(claim.DiagCodes[i].ToString());
                }
                else
                {
                    or.Add(null);
                }
            }

            // Service-line rows are attached with true rather than the caller's DuplicateRow.
            return or.AppendChildRows(ServiceLines(claim.ServiceLines, maxCounts, DuplicateRow), true);
        }

        /// <summary>
        /// One row per service line, or per line/adjudication combination when adjudication columns
        /// are enabled; a null list gives no rows.
        /// </summary>
        List<ObjectRow> ServiceLines(List<ServiceLine> sls, MaxCount maxCounts, bool DuplicateRow)
        {
            var childRows = new List<ObjectRow>();

            if (sls != null)
            {
                foreach (var sl in sls)
                {
                    var or = new ObjectRow();
                    or.Add(sl.LineNumber);
                    var pc = sl.ProcedureCode;
                    or.Add(pc.Qualifier + ":" + pc.Code);
                    or.Add(pc.Modifiers2String());
                    or.Add(sl.NUBC);
                    or.Add(sl.Quantity);
                    or.Add(sl.Charged);
                    if (sl.ServiceDate.HasValue)
                    {
                        or.Add(sl.ServiceDate.Value.ToString("MM/dd/yyyy"));
                    }
                    else
                    {
                        or.Add(null);
                    }
                    if (sl.Drug != null)
                    {
                        or.Add(sl.Drug.NDC);
                    }
                    else
                    {
                        or.Add(null);
                    }
                    // Must use the same flag as Columns so header and cell counts agree.
                    if (maxCounts.HasAdjudicationByOtherPayer)
                    {
                        var lineAdjudicationsByOtherPayers = LineAdjudicationsByOtherPayers(sl.LineAdjudications, maxCounts);
                        childRows.AddRange(or.AppendChildRows(lineAdjudicationsByOtherPayers, DuplicateRow));
                    }
                    else
                    {
                        childRows.Add(or);
                    }
                }
            }

            return childRows;
        }

        /// <summary>
        /// Five fixed cells per adjudication, then GroupCode:ReasonCode and amount pairs padded
        /// with nulls up to MaxAdjudicationAdjustment.
        /// </summary>
        List<ObjectRow> LineAdjudicationsByOtherPayers(List<LineAdjudication> las, MaxCount maxCounts)
        {
            var results = new List<ObjectRow>();
            if (las.Count > 0)
            {
                foreach (var la in las)
                {
                    var row = new ObjectRow();
                    row.Add(la.OtherPayerID);
                    row.Add(la.PaidAmount);
                    row.Add(la.ProcedureCode.ToString());
                    row.Add(la.Quantity);
                    row.Add(la.RemainingPatientAmount);

                    var count = la.LineAdjustments.Count;
                    // With a maximum of 2 and three adjustments, only the first two are written.
                    for (var i = 0; i < maxCounts.MaxAdjudicationAdjustment; i++)
                    {
                        if (i < count)
                        {
                            row.Add(la.LineAdjustments[i].GroupCode + ":" + la.LineAdjustments[i].ReasonCode);
                            row.Add(la.LineAdjustments[i].Amount);
                        }
                        else
                        {
                            row.Add(null);
                            row.Add(null);
                        }
                    }
                    results.Add(row);
                }
            }
            return results;
        }

        /// <summary>
        /// Returns the ID of the first REF whose qualifier is "9A", or null when no REF matches.
        /// </summary>
        string DCN(Claim claim)
        {
            string dcn = null;
            foreach (var r in claim.REFs)
            {
                if (r.IDQualifier == "9A")
                {
                    dcn = r.ID;
                    break;
                }
            }
            return dcn;
        }

        /// <summary>
        /// Order must match the cells added by Export, BP, Subscriber, Patient and Claim; a change
        /// here needs the same change there.
        /// </summary>
        protected List<string> _ClaimColumns = new List<string>()
            {"Submitter", "Receiver", "Billing Provider Last", "First", "Middle", "Address 1", "Address 2", "City", 
                "State", "Zip", "NPI",
            "Subscriber Last", "First", "Middle", "Address 1", "Address 2", "City", "State", "Zip", 
                "Subscriber ID", "Group", "Payer", "Payer ID",
            "Patient Last", "First", "Middle", "Address 1", "Address 2", "City", "State", "Zip", "Sex", "DoB",
                "Relationship", "Control No", "Total Charge", "DCN", "Type of Bill", "Rendering Provider", "Rendering NPI"
            };
        /// <summary>
        /// Appended after the ICD headers, one per cell added at the top of each ServiceLines row.
        /// </summary>
        protected static List<string> _ServiceLineColumns = new List<string>()
            {"Line #", "Proc Code", "Modifiers 1-4", "NUBC", "Quantity", "Charged", "Service Date", "Drug"};

        protected static List<string> _AdjudicationByOther =
            new List<string>() { "Adjudication other payer ID", "Amount Paid", "Proc Code (M1-M4)", "Paid Unit",
                "Patient Liability"};
    }
}
