/*
 * Flattens one parsed 837 claim document into export rows and the matching header list, adding
 * ambulance pick-up and drop-off address columns to each claim. Export descends through billing
 * providers, subscribers, patients, claims, service lines and other-payer line adjudications. Each
 * level builds a row of its own cells and passes its children's rows upward, mostly through
 * AppendChildRows. The cell order at each level has to match the header order from Columns; both
 * depend on the same MaxCount. The inherited _Group counter advances once per patient.
 */
using Calvirix.Hipaa.App.Def;

using Calvirix.Hipaa.Data.H837;
using System.Collections.Generic;

namespace Calvirix.Hipaa.App.Hipaa837.Customers.PelbeRel
{
    /// <summary>
    /// Layout whose claim-level data includes ten ambulance address columns after the rendering
    /// provider.
    /// </summary>
    internal class H837 : H837Base
    {
        /// <summary>
        /// There are 29 fixed headers: 19 filled by Export, BP, Subscriber, Patient and Claim, then
        /// five pick-up and five drop-off address parts. "Address 2", "City", "State" and "Zip"
        /// each appear twice and differ only by position, so lookups by header name cannot tell
        /// pick-up from drop-off.
        /// </summary>
        protected List<string> _ClaimColumns = new List<string>
        {
            "Submitter", "Receiver",
            "Billing Provider","NPI","Subscriber","Subscriber Address","Subscriber ID","Payer","Payer ID",
            "Patient","Sex","DoB","Patient Address","Relationship","Control No","Total Charge","Type of Bill",
            "Rendering Provider","Rendering NPI",
            "Pickup Address","Address 2","City","State","Zip",
            "Dropoff Address","Address 2","City","State","Zip"
        };


        /// <summary>
        /// Eight headers matching the eight cells ServiceLines adds to each line. The list is
        /// static, so all instances share it.
        /// </summary>
        protected static List<string> _ServiceLineColumns = new List<string>
        {
            "Line #","Proc Code","Modifiers 1-4","NUBC","Quantity","Charged","Service Date","Drug"
        };

        /// <summary>
        /// The five headers for the fixed cells of each adjudication row, placed before the
        /// reason/amount pairs.
        /// </summary>
        protected static List<string> _AdjudicationByOther = new List<string>
        {
            "Adjudication other payer ID","Amount Paid","Proc Code (M1-M4)","Paid Unit","Patient Liability"
        };

        /// <summary>
        /// Headers are added in cell order: the 29 claim headers, MaxICD ICD headers, eight
        /// service-line headers, then the adjudication block only if HasAdjudicationByOtherPayer is
        /// set. Example: MaxICD 2, adjudications present and MaxAdjudicationAdjustment 1 give 29 +
        /// 2 + 8 + 5 + 2 = 46 headers.
        /// </summary>
        internal override List<string> Columns(MaxCount maxCounts)
        {
            List<string> ret = new List<string>();
            ret.AddRange(_ClaimColumns);
            for (int i = 1; i <= maxCounts.MaxICD; i++)
            {
                ret.Add($"ICD (HI) {i}");
            }
            ret.AddRange(_ServiceLineColumns);
            if (maxCounts.HasAdjudicationByOtherPayer)
            {
                ret.AddRange(_AdjudicationByOther);
                // Two headers per adjustment slot, matching the reason/amount cell pairs.
                for (int i = 1; i <= maxCounts.MaxAdjudicationAdjustment; i++)
                {
                    ret.Add($"Reason {i}");
                    ret.Add($"Amount {i}");
                }
            }
            return ret;
        }



        /// <summary>
        /// The top row holds the submitter and receiver names, with the rows for all billing
        /// providers as its children.
        /// </summary>
        internal override List<ObjectRow> Export(C837 c837, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow row = new ObjectRow();
            row.Cells.Add(c837.Submitter.ToString("N"));
            row.Cells.Add(c837.Receiver.ToString("N"));
            List<ObjectRow> bps = new List<ObjectRow>();
            foreach (BillingProvider bp in c837.BillingProviders)
            {
                bps.AddRange(BP(bp, maxCounts, DuplicateRow));
            }
            return row.AppendChildRows(bps, DuplicateRow);
        }

        private List<ObjectRow> BP(BillingProvider bp, MaxCount maxCounts, bool DuplicateRow)
        {
            var row = new ObjectRow();
            row.Cells.Add(bp.Provider.ToString("N"));
            row.Cells.Add(bp.Provider?.NPI);
            List<ObjectRow> subs = new List<ObjectRow>();
            foreach (Subscriber subscriber in bp.Subscribers)
            {
                subs.AddRange(Subscriber(subscriber, maxCounts, DuplicateRow));
            }
            return row.AppendChildRows(subs, DuplicateRow);
        }

        /// <summary>
        /// Missing person, payer or name data turns into null cells through the null-conditional
        /// chains, so the five subscriber columns stay in place.
        /// </summary>
        private List<ObjectRow> Subscriber(Subscriber sub, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow row = new ObjectRow();
            row.Add(sub.ToString("N"));
            row.Add(sub.ToString("A"));
            row.Add(sub.Person?.Name?.IdCode?.Code);
            row.Add(sub.Payer?.ToString("N"));
            row.Add(sub.Payer?.Name?.IdCode?.ToString());

            List<ObjectRow> pats = new List<ObjectRow>();
            foreach (Patient pat in sub.Patients)
            {
                pats.AddRange(Patient(pat, maxCounts, DuplicateRow));
            }
            return row.AppendChildRows(pats, DuplicateRow);
        }

        /// <summary>
        /// Because _Group++ is a post-increment, this patient's claims get the current counter
        /// value and the next patient gets the one after it.
        /// </summary>
        private List<ObjectRow> Patient(Patient pat, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow row = new ObjectRow();
            row.Add(pat.ToString("N"));
            row.Add(pat.Person?.Gender);
            row.Add(pat.ToString("DOB"));
            row.Add(pat.ToString("A"));
            row.Add(pat.RelationshipCode);

            List<ObjectRow> claims = new List<ObjectRow>();
            foreach (Claim claim in pat.Claims)
            {
                claims.AddRange(Claim(claim, maxCounts, DuplicateRow));
            }
            return row.AppendChildRows(claims, _Group++, DuplicateRow);
        }
        /// <summary>
        /// Cell order: five claim cells, ten ambulance address cells, then the ICD cells.
        /// Service-line rows are attached with true as the duplicate flag, whatever the caller's
        /// DuplicateRow.
        /// </summary>
        private List<ObjectRow> Claim(Claim claim, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow row = new ObjectRow();
            row.Add(claim.PatientControlNo);
            row.Add(claim.TotalCharge);
            row.Add(claim.TypeOfBill);

            claim.GetRenderingProviderInfo(out string lname, out string npi);
            row.Add(lname);
            row.Add(npi);

            // Only a claim whose runtime type is ClaimP carries the ambulance locations. Any other
            // claim gets ten null cells, so its ICD cells still land under the ICD headers.
            var cp = claim as ClaimP;
            if (cp == null)
            {
                for (int i = 0; i < 10; i++)
                {
                    row.Add(null);
                }
            }
            else
            {
                // Five cells per location, the pick-up address first and then the drop-off
                // address, matching the header order. A missing location or address gives null
                // cells, not fewer cells.
                var prov = cp.AmbulancePickUpLocation;
                row.Add(prov?.Address?.Address);
                row.Add(prov?.Address?.Address2);
                row.Add(prov?.Address?.City);
                row.Add(prov?.Address?.State);
                row.Add(prov?.Address?.Zip);
                prov = cp.AmbulanceDropOffLocation;
                row.Add(prov?.Address?.Address);
                row.Add(prov?.Address?.Address2);
                row.Add(prov?.Address?.City);
                row.Add(prov?.Address?.State);
                row.Add(prov?.Address?.Zip);
            }

            // Pads the row to MaxICD cells. With MaxICD 2 and three codes, only the first two are
            // written; with one code, the second cell is null.
            for (int i = 0; i < maxCounts.MaxICD; i++)
            {
                if (i < claim.DiagCodes.Count)
                    row.Add(claim.DiagCodes[i].ToString());
                else
                    row.Add(null);
            }

            return row.AppendChildRows(ServiceLines(claim.ServiceLines, maxCounts, DuplicateRow), true);
        }

        /// <summary>
        /// A null list gives an empty result. Each line gets eight cells, and its adjudication rows
        /// are attached only when the adjudication headers exist.
        /// </summary>
        private List<ObjectRow> ServiceLines(List<ServiceLine> sls, MaxCount maxCounts, bool DuplicateRow)
        {
            List<ObjectRow> ret = new List<ObjectRow>();
            if (sls != null)
            {
                foreach (ServiceLine sl in sls)
                {
                    ObjectRow slRow = new ObjectRow();
                    slRow.Add(sl.LineNumber);
                    var pc = sl.ProcedureCode;
                    // Qualifier and code are joined with a colon in one cell; the modifiers take
                    // the next cell.
                    slRow.Add($"{pc.Qualifier}:{pc.Code}");
                    slRow.Add(pc.Modifiers2String());
                    slRow.Add(sl.NUBC);
                    slRow.Add(sl.Quantity);
                    slRow.Add(sl.Charged);
                    // "MM/dd/yyyy" is a custom format, so "/" follows the current culture's date
                    // separator. A missing date or drug still adds a null cell.
                    if (sl.ServiceDate.HasValue)
                        slRow.Add(sl.ServiceDate.Value.ToString("MM/dd/yyyy"));
                    else
                        slRow.Add(null);
                    if (sl.Drug != null)
                        slRow.Add(sl.Drug.NDC);
                    else
                        slRow.Add(null);
                    if (maxCounts.HasAdjudicationByOtherPayer)
                    {
                        var slays = LineAdjudicationsByOtherPayers(sl.LineAdjudications, maxCounts);
                        ret.AddRange(slRow.AppendChildRows(slays, DuplicateRow));
                    }
                    else
                    {
                        ret.Add(slRow);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// One row per adjudication: payer ID, paid amount, procedure code, quantity and patient
        /// liability, then the padded reason/amount pairs. An empty list returns no rows.
        /// </summary>
        private List<ObjectRow> LineAdjudicationsByOtherPayers(List<LineAdjudication> las, MaxCount maxCounts)
        {
            List<ObjectRow> ret = new List<ObjectRow>();
            if (las.Count > 0)
            {
                foreach (LineAdjudication la in las)
                {
                    ObjectRow row = new ObjectRow();
                    row.Add(la.OtherPayerID);
                    row.Add(la.PaidAmount);
                    row.Add(la.ProcedureCode.ToString());
                    row.Add(la.Quantity);
                    row.Add(la.RemainingPatientAmount);
                    int ct = la.LineAdjustments.Count;
                    // Example: with MaxAdjudicationAdjustment 3 and two adjustments, the row ends
                    // with two "GroupCode:ReasonCode"/amount pairs and then null, null.
                    for (int i = 0; i < maxCounts.MaxAdjudicationAdjustment; i++)
                    {
                        if (i < ct)
                        {
                            var ad = la.LineAdjustments[i];
                            row.Add($"{ad.GroupCode}:{ad.ReasonCode}");
                            row.Add(ad.Amount);
                        }
                        else
                        {
                            row.Add(null);
                            row.Add(null);
                        }
                    }
                    ret.Add(row);
                }
            }
            return ret;
        }
    }
}
