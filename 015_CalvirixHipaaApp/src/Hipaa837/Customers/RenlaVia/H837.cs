/*
 * Flattens an 837 professional claim file into spreadsheet rows whose cells line up with a fixed
 * header list. Export walks billing provider, subscriber, patient, claim and service line in turn.
 * Each level builds one row of its own cells and hands the rows built by the level below to
 * AppendChildRows, so the cell order at every level must follow the header order. Helper methods
 * pick single values out of repeating segments, such as phones, email, dates, condition codes and
 * notes. Any claim that is not a ClaimP stops the export with an exception.
 */
namespace Calvirix.Hipaa.App.Hipaa837.Customers.RenlaVia
{
    using System;
    using System.Collections.Generic;
    using global::Calvirix.Hipaa.App.Def;
    using global::Calvirix.Hipaa.Data;
    using global::Calvirix.Hipaa.Data.H837;

    /// <summary>
    /// 837 professional claim file.
    /// </summary>
    /// <seealso cref="Calvirix.Hipaa.App.Hipaa837.H837Base" />
    internal class H837 : H837Base
    {
        /// <summary>
        /// This order is the contract for every Add call below: billing provider cells come first,
        /// then subscriber, patient, claim and service line cells. Inserting a cell at any level
        /// means inserting its header at the matching position.
        /// </summary>
        List<string> _ClaimColumns = new List<string> { "Billing Provider Name", "Billing Provider NPI", "Insured's Last Name", "Insured's First Name", "Insured's Middle Name",
            "Insured's Sex", "Insured's Date of Birth", "Insured's Address 1", "Insured's Address 2", "Insured's City", "Insured's State", "Insured's Zip",
            "Insured's Phone", "Insured's I.D. No.", "Payer's Name", "Payer ID", "AR Code - Payer type", "Insurance Group ID", "Other Claim ID", "Insurance Plan Name",
            "Is there another Health Benefit Plan?", "Other Insured Last Name", "Other Insured First Name", "Other Insured's Midddle Name",
            "Other Insured Policy No.", "Other Insurance Plan Name", "Patient Relationship to Insured", "Patient Acct Number", "Patient Last Name",
            "Patient First Name", "Patient Middle Initial", "Patient Date of Birth", "Patient Sex", "Address 1", "Address 2", "City", "State",
            "Zip", "Email", "Phone", "Rendering Provider Last Name", "Rendering Provider First Name", "Rendering Provider Middle Name", "Rendering Provider NPI",
            "Referring Provider Last Name", "Referring Provider First Name", "Referring Provider Middle Name", "Referring Provider NPI", "Date of Current Illness",
            "Other Date", "From Date Unabe to Work", "To Date Unable to Work", "Hospitalization Date From", "Hospitalization Thru Date", "Service Facility Name",
            "Service Facility Address", "Place of Service Code", "Claim No.", "Total Charge", "Amount Paid", "Diagnosis Code 1", "Diagnosis Code 2", "Diagnosis Code 3",
            "Diagnosis Code 4", "Diagnosis Code 5", "Diagnosis Code 6", "Diagnosis Code 7", "Diagnosis Code 8", "NUBC", "Addional Claim Information",
            "Procedure Code", "Procedure Description", "Units", "Charged", "Procedure Modifiers", "Date of Service From", "Date of Service Thru", "Prior Authorization", "Drug"};

        /// <summary>
        /// Returns the same fixed list whatever maxCounts holds, so the header count does not grow
        /// with repeating data.
        /// </summary>
        internal override List<string> Columns(MaxCount maxCounts)
        {
            return _ClaimColumns;
        }

        /// <summary>
        /// Rows from every billing provider are gathered in order and combined under an ObjectRow
        /// that has no cells of its own.
        /// </summary>
        internal override List<ObjectRow> Export(C837 c837, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow column = new ObjectRow();
            List<ObjectRow> elr = new List<ObjectRow>();
            foreach (BillingProvider bp in c837.BillingProviders)
            {
                elr.AddRange(BP(bp, maxCounts, DuplicateRow));
            }
            return column.AppendChildRows(elr, DuplicateRow);
        }

        /// <summary>
        /// Builds the two billing provider cells, the "N" formatted provider and its NPI. It then
        /// appends the rows of each of the provider's subscribers beneath them, passing
        /// DuplicateRow on to AppendChildRows.
        /// </summary>
        private List<ObjectRow> BP(BillingProvider bp, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow column = new ObjectRow();
            column.Cells.Add(bp.Provider.ToString("N"));        //Billing Provider Name
            column.Cells.Add(bp.Provider?.NPI);                   //Billing NPI
            List<ObjectRow> elr = new List<ObjectRow>();
            foreach (Subscriber sub in bp.Subscribers)
            {
                elr.AddRange(Subscriber(sub, maxCounts, DuplicateRow));
            }
            return column.AppendChildRows(elr, DuplicateRow);
        }

        private List<ObjectRow> Subscriber(Subscriber sub, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow column = new ObjectRow();
            // Subscriber cells fill the insured, payer and plan headers. The SSN and the group
            // policy name take the two positions after the group policy number.
            column.Add(sub.Person.Name.Last);//"Insured's Last Name", 
            column.Add(sub.Person.Name.First);//"Insured's First Name",
            column.Add(sub.Person.Name.Middle);//"Insured's Middle Name"
            column.Add(sub.Person.Gender);//"Insured's Sex",
            column.Add(sub.Person.DOB);//"Insured's Date of Birth",
            column.Add(sub.Person.Address.Address);//"Insured's Address 1",
            column.Add(sub.Person.Address.Address2);//"Insured's Address 2",
            column.Add(sub.Person.Address.City);//"Insured's City",
            column.Add(sub.Person.Address.State);//"Insured's State",
            column.Add(sub.Person.Address.Zip);//"Insured's Zip",
            column.Add(SubPhone(sub));//"Insured's Phone",
            column.Add(sub.Person?.Name?.IdCode?.Code);//"Insured's I.D. No.",
            column.Add(sub.Payer.ToString("N"));//"Payer's Name"
            column.Add(sub.Payer.Name?.IdCode?.Code);//"Payer ID"
            column.Add(sub.ClaimFilingCode);//"AR Code"
            column.Add(sub.GroupPolicyNumber);//"Insurance Group ID",
            column.Add(sub.Person.SSN);
            column.Add(sub.GroupPolicyName);
            // This block always adds seven cells, either "Y" plus six values or "N" plus six
            // nulls, so the patient cells that follow stay under their headers.
            OtherSubscriber oSub = GetOtherSubscriber(sub);
            if (oSub != null)
            {
                column.Add("Y");  //"Is there another Health Benefit Plan?"
                USPerson oP = oSub.OtherSubscriberPerson;
                column.Add(oP.Name?.Last);               //"Other Insured Last Name", 
                column.Add(oP.Name?.First);              //"Other Insured First Name",
                column.Add(oP.Name?.Middle);             //"Other Insured's Midddle Name"
                column.Add(oP.Name?.IdCode?.Code);       //"Other Insured Policy No.",
                column.Add(oSub.InsuredGroupName);//"Other Insurance Plan Name"
                column.Add(oSub.RelationshipCode);//"Patient Relationship to Insured"
            }
            else
            {   //Null "Other Insured Last Name", "Other Insured First Name", "Other Insured's Midddle Name",
                //"Other Insured Policy No.", "Other Insurance Plan Name" and "Patient Relationship to Insured" for six cells.
                column.Add("N");  //"Is there another Health Benefit Plan?"
                for (int i = 0; i < 6; i++)
                {
                    column.Add(null);
                }
            }
            List<ObjectRow> elr = new List<ObjectRow>();
            foreach (Patient p in sub.Patients)
            {
                elr.AddRange(Patient(p, maxCounts, DuplicateRow));
            }
            return column.AppendChildRows(elr, DuplicateRow);
        }

        private List<ObjectRow> Patient(Patient pat, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow column = new ObjectRow();
            // The patient account number is read from the first claim only, not from each claim.
            column.Add(pat.Claims?[0].PatientControlNo);
            column.Add(pat.Person?.Name?.Last);
            column.Add(pat.Person?.Name?.First);
            column.Add(pat.Person?.Name?.Middle);
            // Date of birth comes from the patient's own "DOB" format, unlike the subscriber,
            // whose DOB property is added directly.
            column.Add(pat.ToString("DOB"));
            column.Add(pat.Person?.Gender);
            column.Add(pat.Person?.Address?.Address);
            column.Add(pat.Person?.Address?.Address2);
            column.Add(pat.Person?.Address?.City);
            column.Add(pat.Person?.Address?.State);
            column.Add(pat.Person?.Address?.Zip);
            column.Add(PatientEmail(pat));
            column.Add(PatientPhone(pat));
            List<ObjectRow> elr = new List<ObjectRow>();
            foreach (Claim cl in pat.Claims)
            {
                elr.AddRange(Claim(cl, maxCounts, DuplicateRow));
            }
            return column.AppendChildRows(elr, DuplicateRow);
        }

        private List<ObjectRow> Claim(Claim claim, MaxCount maxCounts, bool DuplicateRow)
        {
            // Only professional claims carry the provider, date and facility fields read below, so
            // any other claim type ends the whole export with an exception.
            ClaimP claimP = claim as ClaimP;
            if (claimP == null) throw new Exception("This is not an 839 Professional file.");

            ObjectRow column = new ObjectRow();
            var p = claimP.RenderingProvider;
            column.Add(p?.Name?.Last);//"Rendering Provider Last Name",
            column.Add(p?.Name?.First);//"Rendering Provider First Name",
            column.Add(p?.Name?.Middle);//"Rendering Provider Middle Name",
            column.Add(p?.NPI);//"Rendering Provider NPI",

            p = claimP.ReferringProvider;
            column.Add(p?.Name?.Last);//"Referring Provider Last Name",
            column.Add(p?.Name?.First);//"Referring Provider First Name",
            column.Add(p?.Name?.Middle);//"Referring Provider Middle Name",
            column.Add(p?.NPI);//"Referring Provider NPI",

            // Dates in this block are written as yyyy/MM/dd, while service line dates use
            // MM/dd/yyyy; a missing date gives a null cell.
            column.Add(claimP.SymptomOnsetDate?.ToString("yyyy/MM/dd"));//"Date of Current Illness",
            column.Add(OtherDates(claimP));//"Other Date",
            column.Add(claimP.DisabledFromDate?.ToString("yyyy/MM/dd"));//"From Date Unabe to Work",
            column.Add(claimP.DisabledToDate?.ToString("yyyy/MM/dd"));//"To Date Unable to Work",
            column.Add(claimP.HospitalAdmissionDate?.ToString("yyyy/MM/dd"));//"Hospitalization Date From",
            column.Add(claimP.HospitalDischargeDate?.ToString("yyyy/MM/dd"));//"Hospitalization Thru Date",

            p = claimP.ServiceFacility;
            column.Add(p?.ToString("N"));//"Service Facility Name",       //Service facility who provide the service
            column.Add(p?.ToString("A"));//"Service Facility Address",

            column.Add(claimP.FacilityCode);//"Place of Service Code",        //Place of Service Code

            column.Add(claim.PayerClaimControlNo);//"Claim No.",
            column.Add(claim.TotalCharge);//"Total Charge",
            column.Add(claim.PatientAmountPaid);//"Amount Paid",               //Payment made by patient

            // Only codes qualified BK, ABK, BF or ABF count as diagnoses; codes with any other
            // qualifier are left out of these cells.
            List<string> ds = new List<string>();
            foreach (DiagCode dc in claim.DiagCodes)
            {
                switch (dc.Qualifier)
                {
                    case "BK":
                    case "ABK":
                    case "BF":
                    case "ABF":
                        ds.Add(dc.Code);
                        break;
                    default:
                        break;
                }
            }
            // Exactly eight diagnosis cells are written. With three qualifying codes the last five
            // are null, and with ten codes the ninth and tenth are dropped.
            for (int i = 0; i < 8; i++)
            {
                if (i < ds.Count)
                {
                    column.Add(ds[i]);     //"Diag 1" to "Diag 8"
                }
                else
                {
                    column.Add(null);
                }
            }
            column.Add(ConditionCodesNUBC(claimP));       //"NUBC",
            column.Add(Note(claim));                        //"Additional Claim Information",
            // Service line rows are appended with true as the duplicate flag, whatever
            // DuplicateRow holds.
            return column.AppendChildRows(ServiceLines(claim.ServiceLines, maxCounts, DuplicateRow), true);
        }

        /// <summary>
        /// Builds one row per service line in list order; a null list gives no rows.
        /// </summary>
        private List<ObjectRow> ServiceLines(List<ServiceLine> sls, MaxCount maxCounts, bool DuplicateRow)
        {
            List<ObjectRow> elr = new List<ObjectRow>();
            if (sls != null)
            {
                foreach (ServiceLine sl in sls)
                {
                    ObjectRow column = new ObjectRow();
                    ProcedureCode pc = sl.ProcedureCode;
                    // The procedure is shown as qualifier:code, so qualifier HC and code 99213
                    // give "HC:99213".
                    column.Add(pc.Qualifier + ":" + pc.Code);             //"Procedure Code",
                    column.Add(pc.Description);
                    column.Add(sl.Quantity);//"Units",
                    column.Add(sl.Charged);//"Charged",
                    column.Add(pc.Modifiers2String());   //"Modifiers",
                    string svcDate = sl.ServiceDate.HasValue ? sl.ServiceDate.Value.ToString("MM/dd/yyyy") : null;
                    column.Add(svcDate);                     //"DOS From",
                    svcDate = sl.ServiceEndDate.HasValue ? sl.ServiceEndDate.Value.ToString("MM/dd/yyyy") : null;
                    column.Add(svcDate);                     //"DOS Thru"
                    svcDate = null;
                    // svcDate is reused as scratch here. Prior authorization numbers are joined by
                    // commas, so "A1" and "B2" give "A1,B2", and none leaves the cell null.
                    foreach (var p in sl.PriorAuthoNo)
                    {
                        if (!string.IsNullOrEmpty(svcDate)) svcDate += ",";
                        svcDate += p;
                    }
                    column.Add(svcDate);                    //Prior Authorization
                    // The drug cell holds the NDC when a drug is present, otherwise null.
                    svcDate = sl.Drug != null ? sl.Drug.NDC : null;
                    column.Add(svcDate);                    //Drug NDC number.
                    column.Add(sl.NUBC);                    //NUBC.
                    elr.Add(column);
                }
            }
            return elr;
        }

        /// <summary>
        /// Builds one row per line adjudication: other payer ID, paid amount, procedure, quantity
        /// and remaining patient amount, followed by cells for maxCounts.MaxAdjudicationAdjustment
        /// adjustment slots.
        /// </summary>
        private List<ObjectRow> LineAdjudicationsByOtherPayers(List<LineAdjudication> las, MaxCount maxCounts)
        {
            List<ObjectRow> elr = new List<ObjectRow>();
            if (las.Count > 0)
            {
                foreach (LineAdjudication la in las)
                {
                    ObjectRow column = new ObjectRow();
                    column.Add(la.OtherPayerID);
                    column.Add(la.PaidAmount);
                    column.Add(la.ProcedureCode.ToString());
                    column.Add(la.Quantity);

                    column.Add(la.RemainingPatientAmount);
                    var cnt = la.LineAdjustments.Count;
                    // A slot that has an adjustment writes group:reason, so CO and 45 give
                    // "CO:45", followed by that adjustment's amount.
                    for (int i = 0; i < maxCounts.MaxAdjudicationAdjustment; i++)
                    {
                        if (i < cnt)
                        {
                            column.Add(la.LineAdjustments[i].GroupCode + ":" + la.LineAdjustments[i].ReasonCode);
                            column.Add(la.LineAdjustments[i].Amount);
                        }
                        else
                        {
                            column.Add(null);   //Reason code
                            column.Add(null);   //Amount code
                            column.Add(null);
                        }
                    }
                    elr.Add(column);
                }
            }
            return elr;
        }

        /// <summary>
        /// Looks only at the first claim of the first patient and returns that claim's first other
        /// subscriber. It returns null when any of these lists is null or empty, or when the claim
        /// is not a ClaimP. The other-insurance cells therefore describe that one claim for all of
        /// the subscriber's patients.
        /// </summary>
        private OtherSubscriber GetOtherSubscriber(Subscriber sub)
        {
            OtherSubscriber oP = null;
            if (sub.Patients != null && sub.Patients.Count > 0)
            {
                Patient pa = sub.Patients[0];
                if (pa.Claims != null && pa.Claims.Count > 0)
                {
                    ClaimP cp = pa.Claims[0] as ClaimP;
                    if (cp != null && cp.OtherSubscribers != null && cp.OtherSubscribers.Count > 0)
                    {
                        oP = cp.OtherSubscribers?[0];
                    }
                }
            }
            return oP;
        }

        /// <summary>
        /// Scans every contact method of every casualty claim contact; the first TE code is the
        /// phone and the first EX code the extension.
        /// </summary>
        private string SubPhone(Subscriber sub)
        {
            string retVal = null; //Phone
            string extVal = null; //Extention
            foreach (USContactPerson cp in sub.CasualtyClaimContact.ContactPersons)
            {
                foreach (QuoteCode qc in cp.ContactMethods.Codes)
                {
                    switch (qc.Qualifier)
                    {
                        case "TE":
                            if (retVal == null)
                            {
                                retVal = qc.Code;
                            };
                            break;
                        case "EX":
                            if (extVal == null)
                            {
                                extVal = qc.Code;
                            };
                            break;
                        default:
                            break;
                    }
                }
            }
            // TE 5551234 with EX 12 gives "5551234-12". With no EX the phone alone is returned,
            // and with neither the result is null. With only an EX the result is "-12", because
            // appending to a null string starts from empty.
            if (extVal != null) retVal += "-" + extVal;
            return retVal;
        }

        /// <summary>
        /// Condition codes are the BG-qualified entries of DiagCodes joined by commas, so 01 and 07
        /// give "01,07"; none gives null.
        /// </summary>
        private string ConditionCodesNUBC(ClaimP claim)
        {
            string retVal = null;
            foreach (DiagCode dc in claim.DiagCodes)
            {
                if (dc.Qualifier == "BG")
                {
                    if (retVal != null) retVal += ",";
                    retVal += dc.Code;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Uses the same first-TE, first-EX rule as SubPhone, but a missing patient, casualty claim
        /// contact or contact list yields null instead of being walked.
        /// </summary>
        private string PatientPhone(Patient Pat)
        {
            string retVal = null; //Phone
            string extVal = null; //Extention
            var ccp = Pat?.CasualtyClaimContact?.ContactPersons;
            if (ccp != null)
            {
                foreach (USContactPerson cp in ccp)
                {
                    foreach (QuoteCode qc in cp.ContactMethods.Codes)
                    {
                        switch (qc.Qualifier)
                        {
                            case "TE":
                                if (retVal == null)
                                {
                                    retVal = qc.Code;
                                };
                                break;
                            case "EX":
                                if (extVal == null)
                                {
                                    extVal = qc.Code;
                                };
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            if (extVal != null) retVal += "-" + extVal;
            return retVal;
        }
        /// <summary>
        /// Returns the first EM contact value, or null when the patient has no contact list or no
        /// EM entry.
        /// </summary>
        private string PatientEmail(Patient Pat)
        {
            string retVal = null; //Email
            var ccp = Pat?.CasualtyClaimContact?.ContactPersons;
            if (ccp != null)
            {
                foreach (USContactPerson cp in ccp)
                {
                    foreach (QuoteCode qc in cp.ContactMethods.Codes)
                    {
                        switch (qc.Qualifier)
                        {
                            case "EM":
                                if (retVal == null)
                                {
                                    retVal = qc.Code;
                                };
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns the value of the first DTP whose qualifier is one of those listed. The loop
        /// stops as soon as one matches, so later matches are ignored, and null means none matched.
        /// </summary>
        private string OtherDates(Claim claim)
        {
            string retVal = null;
            foreach (Data.Segment.DTP dtp in claim.DTPs)
            {
                switch (dtp.Qualifier)
                {
                    case "439":
                    case "454":
                    case "453":
                    case "304":
                    case "455":
                    case "471":
                    case "444":
                    case "090":
                    case "091":
                        retVal = dtp.DateTimeValue;
                        break;
                    default:
                        break;
                }
                if (retVal != null)
                {
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Joins the text of each note with commas in order, so notes "A" and "B" give "A,B". A
        /// comma is added only once the result is non-empty, and no notes gives null.
        /// </summary>
        private string Note(Claim claim)
        {
            string retVal = null;
            foreach(QuoteCode qc in claim.Notes.Codes)
            {
                if(!string.IsNullOrEmpty(retVal))
                {
                    retVal += ",";
                }
                retVal += qc.ToString();
            }
            return retVal;
        }
    }
}
