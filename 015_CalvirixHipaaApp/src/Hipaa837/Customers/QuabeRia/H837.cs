/*
 * Flattens a parsed 837 claim interchange into spreadsheet-style rows and builds the matching
 * header list. Export walks the tree from submitter and receiver through billing providers,
 * subscribers, patients, claims and service lines, and each level adds its own cells and passes
 * its children's rows to AppendChildRows. Columns and the exporters must keep the same cell order
 * and count, and both depend on the same MaxCount, so missing values are padded with nulls rather
 * than skipped. Line adjudication cells appear only when MaxCount reports an adjudication by
 * another payer.
 */
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.Data.Segment;

namespace Calvirix.Hipaa.App.Hipaa837.Customers.QuabeRia
{
    internal class H837: H837Base
    {
        /// <summary>
        /// Header names for the fixed cells added by Export, BP, Subscriber, Patient and Claim, in
        /// that order; "Address" appears twice, once for the subscriber and once for the patient.
        /// </summary>
        protected List<string> _ClaimColumns = new List<string>()
        {
            "Submitter",
            "Receiver",
            "Billing Provider",
            "NPI",
            "Tax-ID",
            "Subscriber",
            "Address",
            "Subscriber ID",
            "Payer",
            "Payer ID",
            "Patient",
            "Sex",
            "DoB",
            "Address",
            "Relationship",
            "Control No",
            "Total Charge",
            "Type of Bill",
            "Rendering Provider",
            "Rendering NPI",
        };

        protected static List<string> _ServiceLineColumns = new List<string>()
        {
            "Line #",
            "Proc Code",
            "Modifiers 1-4",
            "NUBC",
            "Quantity",
            "Charged",
            "Service Date",
            "Drug",
        };

        /// <summary>
        /// Ten headers, one for each cell HCPValues produces, whether or not an HCP segment is
        /// present.
        /// </summary>
        protected static List<string> _HCPColumns = new List<string>()
        {
            "HCP01",
            "HCP02",
            "HCP03",
            "HCP04",
            "HCP05",
            "HCP06",
            "HCP07",
            "HCP13",
            "HCP14",
            "HCP15",
        };

        /// <summary>
        /// Five headers for the fixed cells of each row from LineAdjudicationsByOtherPayers, before
        /// its Reason and Amount pairs.
        /// </summary>
        protected static List<string> _AdjudicationByOther = new List<string>()
        {
            "Adjudication other payer ID",
            "Amount Paid",
            "Proc Code (M1-M4)",
            "Paid Unit",
            "Patient Liability",
        };

        /// <summary>
        /// Header order is claim fields, one ICD column per MaxICD, claim HCP, service line fields,
        /// line HCP, then the optional adjudication block. For example, MaxICD 2 and
        /// MaxAdjudicationAdjustment 3 with an other-payer adjudication give 20 + 2 + 10 + 8 + 10 +
        /// 5 + 6 = 61 columns.
        /// </summary>
        internal override List<string> Columns(MaxCount maxCounts)
        {
            List<string> columns = new List<string>();

            // fixed columns
            columns.AddRange(_ClaimColumns);

            // ICDs
            for (int i = 1; i <= maxCounts.MaxICD; i++)
            {
                columns.Add("ICD (HI) " + i);
            }

            columns.AddRange(_HCPColumns);
            columns.AddRange(_ServiceLineColumns);
            columns.AddRange(_HCPColumns);

            if (maxCounts.HasAdjudicationByOtherPayer)
            {
                columns.AddRange(_AdjudicationByOther);
                // Each adjustment slot takes two columns, so N slots add 2N headers, matching the
                // pairs written per adjudication row.
                for (int i = 1; i <= maxCounts.MaxAdjudicationAdjustment; i++)
                {
                    columns.Add("Reason " + i);
                    columns.Add("Amount " + i);
                }

            }
            
            return columns;
        }

        /// <summary>
        /// Entry point for the row export: submitter and receiver names form the top-level cells,
        /// and every billing provider's rows are attached beneath them, with the caller's
        /// DuplicateRow flag passed on.
        /// </summary>
        internal override List<ObjectRow> Export(C837 c837, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow val = new ObjectRow();
            val.Cells.Add(c837.Submitter.ToString("N"));
            val.Cells.Add(c837.Receiver.ToString("N"));

            List<ObjectRow> bps = new List<ObjectRow>();
            foreach (BillingProvider bp in c837.BillingProviders)
            {
                bps.AddRange(this.BP(bp, maxCounts, DuplicateRow));
            }

            return val.AppendChildRows(bps, DuplicateRow);
        }

        private List<ObjectRow> BP(BillingProvider bp, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow val = new ObjectRow();
            val.Cells.Add(bp.Provider.ToString("N"));
            // NPI and tax ID use null-conditional access, so a missing provider yields null cells
            // and keeps the column count.
            val.Cells.Add(bp.Provider?.NPI);
            val.Cells.Add(this.TaxID(bp.Provider?.TaxID));

            List<ObjectRow> children = new List<ObjectRow>();
            foreach (Subscriber subscriber in bp.Subscribers)
            {
                children.AddRange(this.Subscriber(subscriber, maxCounts, DuplicateRow));
            }

            return val.AppendChildRows(children, DuplicateRow);
        }

        private List<ObjectRow> Subscriber(Subscriber sub, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow val = new ObjectRow();
            val.Add(sub.ToString("N"));
            val.Add(sub.ToString("A"));
            val.Add(sub.Person?.Name?.IdCode?.Code);
            // Two nulls stand in for payer name and payer ID so the later cells stay under the
            // right headers.
            if (sub.Payer == null)
            {
                val.Add(null);
                val.Add(null);
            }
            else
            {
                val.Add(sub.Payer.ToString("N"));
                val.Add(sub.Payer.Name?.IdCode?.ToString());
            }

            List<ObjectRow> children = new List<ObjectRow>();
            foreach (Patient patient in sub.Patients)
            {
                children.AddRange(this.Patient(patient, maxCounts, DuplicateRow));
            }

            return val.AppendChildRows(children, DuplicateRow);
        }

        private List<ObjectRow> Patient(Patient pat, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow val = new ObjectRow();
            val.Add(pat.ToString("N"));
            val.Add(pat.Person?.Gender);
            val.Add(pat.ToString("DOB"));
            val.Add(pat.ToString("A"));
            val.Add(pat.RelationshipCode);

            List<ObjectRow> children = new List<ObjectRow>();
            foreach (Claim claim in pat.Claims)
            {
                children.AddRange(this.Claim(claim, maxCounts, DuplicateRow));
            }

            return val.AppendChildRows(children, DuplicateRow);
        }

        private List<ObjectRow> Claim(Claim claim, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow val = new ObjectRow();
            val.Add(claim.PatientControlNo);
            val.Add(claim.TotalCharge);
            val.Add(claim.TypeOfBill);

            claim.GetRenderingProviderInfo(out string name, out string npi);
            val.Add(name);
            val.Add(npi);

            // Writes exactly MaxICD cells: codes in order while the claim has them, then nulls.
            // With MaxICD 4 and two diagnosis codes the cells are code, code, null, null.
            for (int i = 0; i < maxCounts.MaxICD; i++)
            {
                if (i < claim.DiagCodes.Count)
                {
                    val.Add(claim.DiagCodes[i].Code);
                }
                else
                {
                    val.Add(null);
                }

            }

            val.AddRow(this.HCPValues(claim.HCP));

            // Service line rows are attached with the flag set to true rather than the caller's
            // DuplicateRow.
            return val.AppendChildRows(this.ServiceLines(claim.ServiceLines, maxCounts, DuplicateRow), true);
        }

        /// <summary>
        /// Builds one row per service line, or, with adjudications enabled, the rows produced by
        /// attaching that line's adjudication rows to it; a null list gives an empty result.
        /// </summary>
        private List<ObjectRow> ServiceLines(List<ServiceLine> sls, MaxCount maxCounts, bool DuplicateRow)
        {
            List<ObjectRow> sorted = new List<ObjectRow>();

            if (sls != null)
            {
                foreach (ServiceLine sl in sls)
                {
                    ObjectRow val = new ObjectRow();
                    val.Add(sl.LineNumber);
                    ProcedureCode pcode = sl.ProcedureCode;
                    val.Add(pcode?.Code);
                    val.Add(pcode?.Modifiers2String());

                    val.Add(sl.NUBC);
                    val.Add(sl.Quantity);
                    decimal? charge = sl.Charged;
                    val.Add(charge);

                    if (sl.ServiceDate.HasValue)
                    {
                        // Dates are written as month/day/year text, not as a DateTime value.
                        val.Add(sl.ServiceDate.Value.ToString("MM/dd/yyyy"));
                    }
                    else
                    {
                        val.Add(null);
                    }

                    if (sl.Drug != null)
                    {
                        val.Add(sl.Drug.NDC);
                    }
                    else {
                        val.Add(null);
                    }

                    // Chooses per line whether adjudication rows are attached, depending on
                    // MaxCount rather than on whether this line has adjudications.
                    if (maxCounts.HasAdjudicationByOtherPayer)
                    {
                        List < ObjectRow > adjudications = this.LineAdjudicationsByOtherPayers(sl.LineAdjudications, maxCounts);
                        sorted.AddRange(val.AppendChildRows(adjudications, DuplicateRow));

                    }else
                    {
                        sorted.Add(val);
                    }

                    val.AddRow(this.HCPValues(sl.HCP));
                    
                }
            }

            return sorted;
        }

        /// <summary>
        /// Produces one row per line adjudication; an empty list gives no rows.
        /// </summary>
        List<ObjectRow> LineAdjudicationsByOtherPayers(List<LineAdjudication> las, MaxCount maxCounts)
        {
            List<ObjectRow> rows = new List<ObjectRow>();

            if (las.Count > 0)
            {
                foreach (LineAdjudication la in las)
                {
                    ObjectRow val = new ObjectRow();
                    val.Add(la.OtherPayerID);
                    val.Add(la.PaidAmount);
                    val.Add(la.ProcedureCode.ToString());
                    val.Add(la.Quantity);
                    val.Add(la.RemainingPatientAmount);

                    // Pads to MaxAdjudicationAdjustment pairs so every row has the same width.
                    // With a maximum of 3 and one adjustment with group "CO" and reason "45", the
                    // cells are "CO:45", its amount, then two null pairs.
                    int adjustmens = la.LineAdjustments.Count;
                    for (int i=0; i<maxCounts.MaxAdjudicationAdjustment; i++)
                    {
                        if (i < adjustmens)
                        {
                            val.Add(la.LineAdjustments[i].GroupCode + ":" + la.LineAdjustments[i].ReasonCode);
                            val.Add(la.LineAdjustments[i].Amount);
                        }
                        else
                        {
                            val.Add(null);
                            val.Add(null);
                        }
                    }

                    rows.Add(val);
                }
            }


            return rows;
        }

        /// <summary>
        /// Returns the tax ID's code text, or null when the provider has no tax ID.
        /// </summary>
        string TaxID(QuoteCode code)
        {
            if (code == null)
            {
                return null;
            }
            else
            {
                return code.Code;
            }
        }

        /// <summary>
        /// Always returns ten cells matching the ten HCP headers, so claim and line rows keep their
        /// alignment when the segment is absent.
        /// </summary>
        ObjectRow HCPValues(HCP hcp)
        {
            ObjectRow vals = new ObjectRow();
            if (hcp == null) {
                for (int i=0; i<10; i++)
                {
                    vals.Add(null);
                }
            }
            else
            {
                // Reads data elements 1 through 7; element 0 is skipped, and the index check gives
                // null when the segment has fewer elements. With 5 elements, indexes 1 to 4 are
                // filled and 5 to 7 are null.
                for (int i = 1; i <= 7; i++ )
                {
                    if (i < hcp.DataElement.Count)
                    {
                        vals.Add(hcp.DataElement[i]);
                    }
                    else
                    {
                        vals.Add(null);
                    }
                }

                // Elements 13, 14 and 15 fill the HCP13 to HCP15 headers; each becomes null when
                // the list is too short to contain that index.
                vals.Add(hcp.DataElement.Count < 14 ? null : hcp.DataElement?[13]);
                vals.Add(hcp.DataElement.Count < 15 ? null : hcp.DataElement?[14]);
                vals.Add(hcp.DataElement.Count < 16 ? null : hcp.DataElement?[15]);
            }

            return vals;
        }
    }
}
