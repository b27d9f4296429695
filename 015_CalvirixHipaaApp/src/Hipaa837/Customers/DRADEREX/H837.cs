/*
 * Flattens a parsed 837 claim file into spreadsheet-style rows for export, with a header list from
 * Columns that must match, cell for cell, the order in which Export and its helpers append values.
 * Export walks the hierarchy billing provider → subscriber → patient → claim → service line →
 * other-payer line adjudication. Each level builds one row of its own cells and passes its
 * children's rows to ObjectRow.AppendChildRows. The MaxCount values fix how many ICD and
 * adjustment columns every row carries, so rows with fewer codes are padded with nulls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.Segment;

namespace Calvirix.Hipaa.App.Hipaa837.Customers.DRADEREX
{
    class H837 : H837Base
    {
        /// <summary>
        /// Builds the header list: fixed claim headers, one "ICD (HI) n" per MaxICD, service-line
        /// headers, then, only when some line has other-payer adjudication, five adjudication
        /// headers plus a Reason/Amount pair per MaxAdjudicationAdjustment. For example, MaxICD 2
        /// and MaxAdjudicationAdjustment 1 add "ICD (HI) 1", "ICD (HI) 2", "Reason 1" and "Amount
        /// 1".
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

            // This flag must agree with the one ServiceLines checks, or header and cell counts
            // diverge.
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
        /// Entry point: starts the top row with submitter and receiver names and attaches every
        /// billing provider's flattened rows beneath it, passing DuplicateRow down unchanged.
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

        List<ObjectRow> BP(BillingProvider bp, MaxCount maxCounts, bool DuplicateRow)
        {
            var or = new ObjectRow();
            or.Cells.Add(bp.Provider.ToString("N"));
            or.Cells.Add(bp.Provider?.NPI);

            var childRows = new List<ObjectRow> { };
            foreach (var sub in bp.Subscribers)
            {
                childRows.AddRange(Subscriber(sub, maxCounts, DuplicateRow));
            }

            return or.AppendChildRows(childRows, DuplicateRow);
        }

        /// <summary>
        /// Adds the subscriber's person cells, date of birth, ID code and payer name and ID, then
        /// the rows of each of the subscriber's patients.
        /// </summary>
        List<ObjectRow> Subscriber(Subscriber sub, MaxCount maxCounts, bool DuplicateRow)
        {

            var or = new ObjectRow();
            addPersonInfo(or, sub.Person);
            // A missing date of birth becomes an empty string rather than a null cell; present
            // dates use MM/dd/yyyy.
            string dob = sub.Person.DOB == null ? "" : sub.Person.DOB.Value.ToString("MM/dd/yyyy");
            or.Add(dob);
            or.Add(sub.Person.Name.IdCode.Code);
            // Two nulls keep the Payer and Payer ID columns in place when no payer is attached.
            if (sub.Payer == null)
            {
                or.Add(null);
                or.Add(null);
            }
            else
            {
                or.Add(sub.Payer.Name.ToString());
                or.Add(sub.Payer.Name.IdCode.ToString());
            }
            
            var childRows = new List<ObjectRow> { };
            foreach (var pat in sub.Patients)
            {
                childRows.AddRange(Patient(pat, maxCounts, DuplicateRow));
            }

            return or.AppendChildRows(childRows, DuplicateRow);
        }

        List<ObjectRow> Patient(Patient pat, MaxCount maxCounts, bool DuplicateRow)
        {
            var or = new ObjectRow();
            addPersonInfo(or, pat.Person);
            or.Add(pat.Person.Gender);
            var dob = pat.Person.DOB == null ? "" : pat.Person.DOB.Value.ToString("MM/dd/yyyy");
            or.Add(dob);
            or.Add(pat.RelationshipCode);

            var childRows = new List<ObjectRow> { };
            foreach (var claim in pat.Claims)
            {
                childRows.AddRange(Claim(claim, maxCounts, DuplicateRow));
            }

            return or.AppendChildRows(childRows, DuplicateRow);
        }

        /// <summary>
        /// Writes claim cells in the order of the claim part of _ClaimColumns, then one cell per
        /// ICD slot, and appends the claim's service-line rows.
        /// </summary>
        List<ObjectRow> Claim(Claim claim, MaxCount maxCounts, bool DuplicateRow)
        {
            var or = new ObjectRow();
            or.Add(claim.PatientControlNo);
            or.Add(claim.TotalCharge);
            or.Add(claim.PriorAuthoNo);
            string rendProvLast, rendProvNPI;
            claim.GetRenderingProviderInfo(out rendProvLast, out rendProvNPI);
            or.Add(rendProvLast);
            or.Add(rendProvNPI);

            string svcFacilityLat, svcFacilityLicence;
            claim.GetSvcFacilityInfo(out svcFacilityLat, out svcFacilityLicence);
            or.Add(svcFacilityLat);
            or.Add(svcFacilityLicence);

            // These start null; C# string concatenation treats null as empty, so appending works
            // on the first pass.
            string subLast = null, subFirst = null, otherpolicyNumber = null, groupName = null, ssn = null;
            foreach (OtherSubscriber o in claim.OtherSubscribers)
            {
                if (o.OtherSubscriberPerson != null && o.OtherSubscriberPerson.Name != null)
                {
                    subLast += o.OtherSubscriberPerson.Name.Last;
                    subFirst += o.OtherSubscriberPerson.Name.First;
                    ssn += o.OtherSubscriberPerson.SSN;
                }
                // The comma is appended for every other subscriber, named or not, so the five
                // lists stay positionally aligned: a first entry without a person and a second
                // named Roe give subLast ",Roe,".
                subLast += ",";
                subFirst += ",";
                ssn += ",";
                otherpolicyNumber += o.GroupPolicyNumber + ",";
                groupName += o.InsuredGroupName + ",";          // list of insured group name for 2320/2330B
            }
            
            // Trims the trailing separator, so ",Roe," becomes ",Roe"; with no other subscribers
            // the value stays null.
            or.Add(removeLastComma(subLast));

            or.Add(removeLastComma(subFirst));

            or.Add(removeLastComma(otherpolicyNumber));

            or.Add(removeLastComma(groupName));

            or.Add(removeLastComma(ssn));

            // Pads to MaxICD: with MaxICD 4 and two diagnosis codes the row gets two codes and two
            // nulls; codes beyond MaxICD are not written.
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

            // Passes true here, not the caller's DuplicateRow.
            return or.AppendChildRows(ServiceLines(claim.ServiceLines, maxCounts, DuplicateRow), true);
        }

        /// <summary>
        /// Returns one row per service line, or per line/adjudication combination when adjudication
        /// columns are on; a null list yields an empty list.
        /// </summary>
        List<ObjectRow> ServiceLines(List<ServiceLine> sls, MaxCount maxCounts, bool DuplicateRow)
        {
            var childRows = new List<ObjectRow>();

            if (sls!= null)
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
                    if(sl.ServiceDate.HasValue)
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
        /// Each adjudication row holds five fixed cells plus GroupCode:ReasonCode and amount pairs
        /// padded to MaxAdjudicationAdjustment, matching the Reason/Amount headers. With a maximum
        /// of 3 and one adjustment, the row ends with one filled pair and two null pairs.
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
        /// Writes last name, first name, a combined address, city, state and zip; a null person
        /// writes five null cells instead.
        /// </summary>
        void addPersonInfo(ObjectRow subscriberRow, Data.USPerson p)
        {
            if (p == null)
            {
                for (var i = 0; i < 5; i++)
                {
                    subscriberRow.Add(null);
                }
            }
            else
            {
                subscriberRow.Add(p.Name.Last);
                subscriberRow.Add(p.Name.First);
                var addr = p.Address.Address;
                // Address2, when present, is joined onto the first address line, e.g. "12 Main St"
                // and "Apt 4" give "12 Main St, Apt 4".
                if (!string.IsNullOrEmpty(p.Address.Address2))
                {
                    addr += ", " + p.Address.Address2;
                }
                subscriberRow.Add(addr);
                subscriberRow.Add(p.Address.City);
                subscriberRow.Add(p.Address.State);
                subscriberRow.Add(p.Address.Zip);
            }
        }

        /// <summary>
        /// Drops the final character only when the string has at least two characters; null, empty
        /// or a lone "," return null.
        /// </summary>
        string removeLastComma(string s0)
        {
            string r = null;
            if (!string.IsNullOrEmpty(s0) && s0.Length > 1)
            {
                r = s0.Substring(0, s0.Length - 1);
            }
            return r;
        }

        /// <summary>
        /// Header order must match the cells added by Export, BP, Subscriber, Patient and Claim;
        /// the final header sits over the comma-joined SSN list from Claim.
        /// </summary>
        List<string> _ClaimColumns = new List<string>()
            {"Submitter", "Receiver", "Billing Provider", "NPI",
            "Subscriber Last", "First", "Address", "City", "State", "Zip", "DoB", "Subscriber ID", "Payer", "Payer ID",
            "Patient Last", "First", "Address", "City", "State", "Zip", "Sex", "DoB", "Relationship", "Claim No", "Total Charge", "Prior Autho No",
            "Rendering Provider", "Rendering NPI", "Service Location","Location NPI",
            "Other Insured Last", "Other Insured First", "Other Policy #", "Other Policy name", "Federal Tax ID"
            };

        List<string> _ServiceLineColumns = new List<string>()
            {"Line #", "Proc Code", "Modifiers 1-4", "NUBC", "Quantity", "Charged", "Service Date", "Drug"};

        /// <summary>
        /// Headers for the five fixed cells of each LineAdjudicationsByOtherPayers row.
        /// </summary>
        List<string> _AdjudicationByOther =
            new List<string>() { "Adjudication other payer ID", "Amount Paid", "Proc Code (M1-M4)", "Paid Unit",
                "Patient Liability"};
    }
}
