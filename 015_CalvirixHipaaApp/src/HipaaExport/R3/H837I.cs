/*
 * Turns parsed 837 institutional claim data into one flat table of typed columns. Export walks
 * each parsed file down through billing providers, subscribers and patients. PatientRows builds
 * one row of patient, provider and insurance cells and joins it to the rows that Claim builds for
 * each claim. Claim in turn joins each claim row to the rows that ServiceLines builds. Cells are
 * added strictly by position, so the order of cell writes must match the order of the three static
 * column lists that AllColumns joins. Every row that comes from the same patient gets the same
 * Group number.
 */
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.H837;
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.App.HipaaExport.R3
{
    internal partial class H837I : H837
    {
        /// <summary>
        /// Patient-level columns: patient, billing provider, pay-to, payer and insured, 32 entries
        /// in all. Each Description gives the X12 837 loop and segment the value comes from.
        /// PatientRows writes exactly 32 cells in this same order, so adding, removing or moving an
        /// entry here shifts every later cell in the table unless PatientRows changes with it.
        /// Entries marked Export = false still get a cell in every row.
        /// </summary>
        private static readonly List<ObjectColumn> ColumnDefs = new List<ObjectColumn>()
        {
            new ObjectColumn { Name = "Patient", ColumnType = ObjectType.String, Description = "2010CA NM1; Patient Name" },
            new ObjectColumn { Name = "P Last", ColumnType = ObjectType.String, Description = "2010CA NM1; Patient Last Name", Export = false },
            new ObjectColumn { Name = "P First", ColumnType = ObjectType.String, Description = "2010CA NM1; Patient First Name", Export = false },
            new ObjectColumn { Name = "P Middle", ColumnType = ObjectType.String, Description = "2010CA NM1; Patient Middle Name", Export = false },
            new ObjectColumn { Name = "P Suffix", ColumnType = ObjectType.String, Description = "2010CA NM1; Patient Suffix Name", Export = false },
            new ObjectColumn { Name = "Dob", ColumnType = ObjectType.Date, Description = "2010CA DMG; Patient Date of Birth" },
            new ObjectColumn { Name = "Sex", ColumnType = ObjectType.String, Description = "2010CA DMG; Patient Gender" },
            new ObjectColumn { Name = "Address", ColumnType = ObjectType.String, Description = "2010CA N3 N4; Patient Address" },
            new ObjectColumn { Name = "P Address", ColumnType = ObjectType.String, Description = "2010CA N3; Patient Address Line 1", Export = false },
            new ObjectColumn { Name = "P Address2", ColumnType = ObjectType.String, Description = "2010CA N3; Patient Address Line 2", Export = false },
            new ObjectColumn { Name = "P City", ColumnType = ObjectType.String, Description = "2010CA N4; Patient Address City", Export = false },
            new ObjectColumn { Name = "P State", ColumnType = ObjectType.String, Description = "2010CA N4; Patient Address State", Export = false },
            new ObjectColumn { Name = "P Zip", ColumnType = ObjectType.String, Description = "2010CA N4; Patient Address Zip", Export = false },
            new ObjectColumn { Name = "Relation", ColumnType = ObjectType.String, Description = "2000C PAT; Relationship code" },

            new ObjectColumn { Name= "Billing Provider", ColumnType=ObjectType.String, Description = "2010AA, NM1; Billing Provider Name" },
            new ObjectColumn { Name= "BP NPI", ColumnType=ObjectType.String, Description = "2010AA, NM1-09; Billing Provider NPI" },
            new ObjectColumn { Name= "BP Tax ID", ColumnType=ObjectType.String, Description = "2010AA, REF Q=EI; Billing Provider Tax ID" },
            new ObjectColumn { Name= "BP Address", ColumnType=ObjectType.String, Description = "2010AA, N3, N4; Billing Provider Address" },
            new ObjectColumn { Name= "Pay-To Namer", ColumnType=ObjectType.String, Description = "2010AB, NM1; Pay to name" },
            new ObjectColumn { Name= "Pay-To Address", ColumnType=ObjectType.String, Description = "2010AB, N3, N4; Pay to address" },

            new ObjectColumn { Name= "Payer", ColumnType=ObjectType.String, Description = "2010BB, NM1; Payer name" },
            new ObjectColumn { Name= "Payer ID", ColumnType=ObjectType.String, Description = "2010BB, NM1; Payer ID" },
            new ObjectColumn { Name= "Insured", ColumnType=ObjectType.String, Description = "2010BA, NM1; Insured name" },
            new ObjectColumn { Name = "I Last", ColumnType = ObjectType.String, Description = "2010BA NM1; Insured Last Name", Export = false },
            new ObjectColumn { Name = "I First", ColumnType = ObjectType.String, Description = "2010BA NM1; Insured First Name", Export = false },
            new ObjectColumn { Name = "I Middle", ColumnType = ObjectType.String, Description = "2010BA NM1; Insured Middle Name", Export = false },
            new ObjectColumn { Name = "I Suffix", ColumnType = ObjectType.String, Description = "2010BA NM1; Insured Suffix Name", Export = false },
            new ObjectColumn { Name= "Ins Dob", ColumnType=ObjectType.Date, Description = "2010BA, DMG-02; Insured Date of Birth" },
            new ObjectColumn { Name= "Ins Sex", ColumnType=ObjectType.String, Description = "2010BA, DMG-03; Insured Gender" },
            new ObjectColumn { Name= "Insured ID", ColumnType=ObjectType.String, Description = "2010BA, NM1-09; Insured ID" },
            new ObjectColumn { Name= "Policy No", ColumnType=ObjectType.String, Description = "2000B, SBR-03; Policy Number" },
            new ObjectColumn { Name= "Group Plan", ColumnType=ObjectType.String, Description = "2000B, SBR-04; Group Plan" },
        };

        /// <summary>
        /// Claim-level columns for loop 2300 and its provider, repricing and other-subscriber
        /// sub-loops, 84 entries. Claim writes the first 48 in this order. The two
        /// OtherSubscriber2300 calls then add the 18-entry "1st OS" and "2nd OS" blocks. The HCP
        /// block has no HCP09 or HCP10 entries, so Claim also skips those two fields.
        /// </summary>
        private static List<ObjectColumn> ColumnClaimDefs = new List<ObjectColumn>()
        {
            new ObjectColumn { Name= "Control No", ColumnType=ObjectType.String, Description = "2300 CLM-01; Patient Control No. or Account No." },
            new ObjectColumn { Name = "Medical Rec No", ColumnType = ObjectType.String, Description = "2300 REF Q=EA; Medical Record No." },
            new ObjectColumn { Name="Statement From", ColumnType=ObjectType.Date, Description = "2300 DTP Q=434; Statement From Date" },
            new ObjectColumn { Name="Statement To", ColumnType=ObjectType.Date, Description = "2300 DTP Q=434; Statement To Date" },
            new ObjectColumn { Name="Admission Date", ColumnType=ObjectType.Date, Description = "2300 DTP Q=435; Admission Date" },
            new ObjectColumn { Name="Adm Hr", ColumnType=ObjectType.Integer, Description = "2300 DTP Q=435; Admission Hour" },
            new ObjectColumn { Name="Adm Type", ColumnType=ObjectType.String, Description = "2300 CL1-1; Admission Type" },
            new ObjectColumn { Name="Adm Source", ColumnType=ObjectType.String, Description = "2300 CL1-2; Admission Source Code" },
            new ObjectColumn { Name="Pat Status", ColumnType=ObjectType.String, Description = "2300 CL1-3; Patient Status" },
            new ObjectColumn { Name="Cond. Codes", ColumnType=ObjectType.String, Description = "2300 HI Q=BG; Conidtion Codes" },
            new ObjectColumn { Name="Occ. Date", ColumnType=ObjectType.String, Description = "2300 HI Q=BH; Occurrance Date" },
            new ObjectColumn { Name="Occ. Span", ColumnType=ObjectType.String, Description = "2300 HI Q=BI; Occurrance Span" },
            new ObjectColumn { Name="Value Codes", ColumnType=ObjectType.String, Description = "2300 HI Q=BE; Value Codes" },
            new ObjectColumn { Name= "ROI", ColumnType=ObjectType.String, Description = "2300 CLM-9; Release of Info" },
            new ObjectColumn { Name= "AoB", ColumnType=ObjectType.String, Description = "2300 CLM-8; Assign of Benefits" },
            new ObjectColumn { Name= "Patient Amt", ColumnType=ObjectType.Decimal, Description = "2300 AMT Q=F3; Estimated Patient Amount Due" },
            new ObjectColumn { Name="Autho No", ColumnType=ObjectType.String, Description = "2300 REF Q=G1; Treatment Autho No" },
            new ObjectColumn { Name = "Payer Ctrl No", ColumnType = ObjectType.String, Description = "2300 REF Q=F8; Payer Claim Control No" },
            new ObjectColumn { Name= "CH Claim ID", ColumnType=ObjectType.String, Description = "2300, REF Q-D9; Clearinghouse Claim ID", Export=false },

            new ObjectColumn { Name="Pri Code", ColumnType=ObjectType.String, Description = "2300 HI Q=BK, ABK; Principle Diagnosis Code" },
            new ObjectColumn { Name="Other Diag Codes", ColumnType=ObjectType.String, Description = "2300 HI Q=BF, ABF; Other Diagnosis Codes" },
            new ObjectColumn { Name="Adm Codes", ColumnType=ObjectType.String, Description = "2300 HI Q=BJ, ABJ; Admitting Codes" },
            new ObjectColumn { Name="Pat Reason", ColumnType=ObjectType.String, Description = "2300 HI Q=ZZ; Patient Reason Visit Codes" },
            new ObjectColumn { Name="Pri Proc Code", ColumnType=ObjectType.String, Description = "2300 HI Q=BR, BBR; Principle Procedure Code" },
            new ObjectColumn { Name="Pri Proc Date", ColumnType=ObjectType.Date, Description = "2300 HI Q=BR, BBR; Principle Procedure Date" },
            new ObjectColumn { Name="Other Proc Code Date", ColumnType=ObjectType.String, Description = "2300 HI Q=BQ, BBQ; Other Procedure Codes and Dates" },

            new ObjectColumn { Name="Attening Dr",  ColumnType=ObjectType.String, Description = "2310A NM1; Attending Doctor" },
            new ObjectColumn { Name="Attening NPI",  ColumnType=ObjectType.String, Description = "2310A NM1; Attending Dr NPI" },
            new ObjectColumn { Name="Operating Dr",  ColumnType=ObjectType.String, Description = "2310B NM1; Operating Doctor" },
            new ObjectColumn { Name="Operating NPI",  ColumnType=ObjectType.String, Description = "2310B NM1; Operating Dr NPI" },
            new ObjectColumn { Name="Other Dr",  ColumnType=ObjectType.String, Description = "2310C NM1; Other Doctor" },
            new ObjectColumn { Name="Other NPI",  ColumnType=ObjectType.String, Description = "2310C NM1; Other Dr NPI" },
            new ObjectColumn { Name="Remarks",  ColumnType=ObjectType.String, Description = "2300 NTE; Remark codes" },
            new ObjectColumn { Name="Total Charge",  ColumnType=ObjectType.Decimal, Description = "2300, CLM-02; Total claim charge" },
            new ObjectColumn { Name="TOB",  ColumnType=ObjectType.String, Description = "2300, CLM-05; Type of Bill" },

            new ObjectColumn { Name="HCP01",  ColumnType=ObjectType.String, Description = "2300, HCP-01; Pricing Methodology", Export=false },
            new ObjectColumn { Name="HCP02",  ColumnType=ObjectType.String, Description = "2300, HCP-02; Repriced Allowed Amount", Export=false },
            new ObjectColumn { Name="HCP03",  ColumnType=ObjectType.String, Description = "2300, HCP-03; Repriced Saving Amount", Export=false },
            new ObjectColumn { Name="HCP04",  ColumnType=ObjectType.String, Description = "2300, HCP-04; Repricing Organization ID", Export=false },
            new ObjectColumn { Name="HCP05",  ColumnType=ObjectType.String, Description = "2300, HCP-05; Repricing Per Diem or Flat Rate Amount", Export=false },
            new ObjectColumn { Name="HCP06",  ColumnType=ObjectType.String, Description = "2300, HCP-06; Repricing Approved DRG Code", Export=false },
            new ObjectColumn { Name="HCP07",  ColumnType=ObjectType.String, Description = "2300, HCP-07; Repricing Approved Amount", Export=false },
            new ObjectColumn { Name="HCP08",  ColumnType=ObjectType.String, Description = "2300, HCP-08; Repricing Approved Revenue Code", Export=false },
            new ObjectColumn { Name="HCP11",  ColumnType=ObjectType.String, Description = "2300, HCP-11; Repricing Unit for Measurement", Export=false },
            new ObjectColumn { Name="HCP12",  ColumnType=ObjectType.String, Description = "2300, HCP-12; Repricing Approved Service Unit Count", Export=false },
            new ObjectColumn { Name="HCP13",  ColumnType=ObjectType.String, Description = "2300, HCP-13; Repricing Reject Reason Code", Export=false },
            new ObjectColumn { Name="HCP14",  ColumnType=ObjectType.String, Description = "2300, HCP-14; Repricing Policy Compliance Code", Export=false },
            new ObjectColumn { Name="HCP15",  ColumnType=ObjectType.String, Description = "2300, HCP-15; Repricing Exception Code", Export=false },

            new ObjectColumn { Name="1st Other Sub Name",  ColumnType=ObjectType.String, Description = "2330A, NM1; 1st Other Subscriber Name", Export=false },
            new ObjectColumn { Name="1st OS Member ID",  ColumnType=ObjectType.String, Description = "2330A, NM1-09; 1st Other Subscriber Member ID", Export=false },
            new ObjectColumn { Name="1st OS Address",  ColumnType=ObjectType.String, Description = "2330A, N3, N4; 1st Other Subscriber Address", Export=false },
            new ObjectColumn { Name="1st OS Payer Name",  ColumnType=ObjectType.String, Description = "2330B, NM1; 1st Other Subscriber Payer", Export=false },
            new ObjectColumn { Name="1st OS Payer ID",  ColumnType=ObjectType.String, Description = "2330B, NM1-09; 1st Other Subscriber Payer ID", Export=false },
            new ObjectColumn { Name="1st OS Relationship",  ColumnType=ObjectType.String, Description = "2320, SBR-02; 1st Other Subscriber Relationsip Code", Export=false },
            new ObjectColumn { Name="1st OS Payer Sequence No",  ColumnType=ObjectType.String, Description = "2320, SBR-01; 1st Other Subscriber Payer Sequence Number", Export=false },
            new ObjectColumn { Name="1st OS Group Policy No",  ColumnType=ObjectType.String, Description = "2320, SBR-03; 1st Other Subscriber Group Policy Number", Export=false },
            new ObjectColumn { Name="1st OS Group Policy Name",  ColumnType=ObjectType.String, Description = "2320, SBR-04; 1st Other Subscriber Group Policy Name", Export=false },
            new ObjectColumn { Name="1st OS Insurance Type",  ColumnType=ObjectType.String, Description = "2320, SBR-05; 1st Other Subscriber Insurance Type Code", Export=false },
            new ObjectColumn { Name="1st OS Filing Code",  ColumnType=ObjectType.String, Description = "2320, SBR-09; 1st Other Subscriber Filing Code", Export=false },
            new ObjectColumn { Name="1st OS Filing Adjustments", ColumnType=ObjectType.String, Description = "2320, CAS; 1st Other Subscriber Adjustments", Export=false },
            new ObjectColumn { Name="1st OS Payer Paid Amt",  ColumnType=ObjectType.Decimal, Description = "2320, AMT Q-D; 1st Other Subscriber Payer Paid Amount", Export=false },
            new ObjectColumn { Name="1st OS Non Covered Amt",  ColumnType=ObjectType.Decimal, Description = "2320, AMT Q-A8; 1st Other Subscriber Non-Covered Amount", Export=false },
            new ObjectColumn { Name="1st OS Patient Liability Amt",  ColumnType=ObjectType.Decimal, Description = "2320, AMT Q-EAF; 1st Other Subscriber Remaining Patient Liability Amount", Export=false },
            new ObjectColumn { Name="1st OS Benefit Asign",  ColumnType=ObjectType.String, Description = "2320, OI-03; 1st Other Subscriber Benefit Assignment Code", Export=false },
            new ObjectColumn { Name="1st OS Patient Signature",  ColumnType=ObjectType.String, Description = "2320, OI-04; 1st Other Subscriber Patient Signature Code", Export=false },
            new ObjectColumn { Name="1st OS ROI",  ColumnType=ObjectType.String, Description = "2320, OI-06; 1st Other Subscriber Release of Info Code", Export=false },

            new ObjectColumn { Name="2nd Other Sub Name",  ColumnType=ObjectType.String, Description = "2330A, NM1; 2nd Other Subscriber Name", Export=false },
            new ObjectColumn { Name="2nd OS Member ID",  ColumnType=ObjectType.String, Description = "2330A, NM1-09; 2nd Other Subscriber Member ID", Export=false },
            new ObjectColumn { Name="2nd OS Address",  ColumnType=ObjectType.String, Description = "2330A, N3, N4; 2nd Other Subscriber Address", Export=false },
            new ObjectColumn { Name="2nd OS Payer Name",  ColumnType=ObjectType.String, Description = "2330B, NM1; 2nd Other Subscriber Payer", Export=false },
            new ObjectColumn { Name="2nd OS Payer ID",  ColumnType=ObjectType.String, Description = "2330B, NM1-09; 2nd Other Subscriber Payer ID", Export=false },
            new ObjectColumn { Name="2nd OS Relationship",  ColumnType=ObjectType.String, Description = "2320, SBR-02; 2nd Other Subscriber Relationsip Code", Export=false },
            new ObjectColumn { Name="2nd OS Payer Sequence No",  ColumnType=ObjectType.String, Description = "2320, SBR-01; 2nd Other Subscriber Payer Sequence Number", Export=false },
            new ObjectColumn { Name="2nd OS Group Policy No",  ColumnType=ObjectType.String, Description = "2320, SBR-03; 2nd Other Subscriber Group Policy Number", Export=false },
            new ObjectColumn { Name="2nd OS Group Policy Name",  ColumnType=ObjectType.String, Description = "2320, SBR-04; 2nd Other Subscriber Group Policy Name", Export=false },
            new ObjectColumn { Name="2nd OS Insurance Type",  ColumnType=ObjectType.String, Description = "2320, SBR-05; 2nd Other Subscriber Insurance Type Code", Export=false },
            new ObjectColumn { Name="2nd OS Filing Code",  ColumnType=ObjectType.String, Description = "2320, SBR-09; 2nd Other Subscriber Filing Code", Export=false },
            new ObjectColumn { Name="2nd OS Filing Adjustments", ColumnType=ObjectType.String, Description = "2320, CAS; 2nd Other Subscriber Adjustments", Export=false },
            new ObjectColumn { Name="2nd OS Payer Paid Amt",  ColumnType=ObjectType.Decimal, Description = "2320, AMT Q-D; 2nd Other Subscriber Payer Paid Amount", Export=false },
            new ObjectColumn { Name="2nd OS Non Covered Amt",  ColumnType=ObjectType.Decimal, Description = "2320, AMT Q-A8; 2nd Other Subscriber Non-Covered Amount", Export=false },
            new ObjectColumn { Name="2nd OS Patient Liability Amt",  ColumnType=ObjectType.Decimal, Description = "2320, AMT Q-EAF; 2nd Other Subscriber Remaining Patient Liability Amount", Export=false },
            new ObjectColumn { Name="2nd OS Benefit Asign",  ColumnType=ObjectType.String, Description = "2320, OI-03; 2nd Other Subscriber Benefit Assignment Code", Export=false },
            new ObjectColumn { Name="2nd OS Patient Signature",  ColumnType=ObjectType.String, Description = "2320, OI-04; 2nd Other Subscriber Patient Signature Code", Export=false },
            new ObjectColumn { Name="2nd OS ROI",  ColumnType=ObjectType.String, Description = "2320, OI-06; 2nd Other Subscriber Release of Info Code", Export=false },
        };

        /// <summary>
        /// Service-line columns for loop 2400 and two 2430 line-adjudication blocks, 43 entries.
        /// ServiceLines writes the first 25 (10 line fields plus HCP01 through HCP15) in this
        /// order. The two LineAdjudicationInfo2430 calls add the "L-1st" and "L-2nd" blocks. The
        /// padding row for a claim with no service lines is also sized from this list's Count, so
        /// its length has to stay in step with the cells that ServiceLines writes.
        /// </summary>
        private static List<ObjectColumn> ColumnSvcLineDefs = new List<ObjectColumn>()
        {
            new ObjectColumn { Name="Line #",  ColumnType=ObjectType.Integer, Description = "2400 LX; Claim line number" },
            new ObjectColumn { Name="Revenue Code",  ColumnType=ObjectType.String, Description = "2400 SV2-1; NUBC" },
            new ObjectColumn { Name="HCPCS",  ColumnType=ObjectType.String, Description = "2400 SV2-2; Procedure Code" },
            new ObjectColumn { Name="Modifiers",  ColumnType=ObjectType.String, Description = "2400 SV2-3; Modifiers" },
            new ObjectColumn { Name="PC Description",  ColumnType=ObjectType.String, Description = "2400 SV2-7; Procedure Code Description" },

            new ObjectColumn { Name="Service Date",  ColumnType=ObjectType.Date, Description = "2400 DTP Q=472; Service Begin Date" },
            new ObjectColumn { Name="Service End",  ColumnType=ObjectType.Date, Description = "2400 DTP Q=472; Service End Date" },
            new ObjectColumn { Name="Service Unit",  ColumnType=ObjectType.Float, Description = "2400 SV2-5; Unit of Service" },
            new ObjectColumn { Name="Charged",  ColumnType=ObjectType.Decimal, Description = "2400 SV2-3; Line item charge" },
            new ObjectColumn { Name="Non Covered",  ColumnType=ObjectType.Decimal, Description = "2400 SV2-7; Line item not covered charge (denied)" },

            new ObjectColumn { Name="L-HCP01",  ColumnType=ObjectType.String, Description = "2400, HCP-01; Pricing Methodology", Export=false },
            new ObjectColumn { Name="L-HCP02",  ColumnType=ObjectType.String, Description = "2400, HCP-02; Repriced Allowed Amount", Export=false },
            new ObjectColumn { Name="L-HCP03",  ColumnType=ObjectType.String, Description = "2400, HCP-03; Repriced Saving Amount", Export=false },
            new ObjectColumn { Name="L-HCP04",  ColumnType=ObjectType.String, Description = "2400, HCP-04; Repricing Organization ID", Export=false },
            new ObjectColumn { Name="L-HCP05",  ColumnType=ObjectType.String, Description = "2400, HCP-05; Repricing Per Diem or Flat Rate Amount", Export=false },
            new ObjectColumn { Name="L-HCP06",  ColumnType=ObjectType.String, Description = "2400, HCP-06; Repricing Approved DRG Code", Export=false },
            new ObjectColumn { Name="L-HCP07",  ColumnType=ObjectType.String, Description = "2400, HCP-07; Repricing Approved Amount", Export=false },
            new ObjectColumn { Name="L-HCP08",  ColumnType=ObjectType.String, Description = "2400, HCP-08; Repricing Approved Revenue Code", Export=false },
            new ObjectColumn { Name="L-HCP09",  ColumnType=ObjectType.String, Description = "2400, HCP-09; Product/Service ID Qualifier", Export=false },
            new ObjectColumn { Name="L-HCP10",  ColumnType=ObjectType.String, Description = "2400, HCP-10; Product/Service ID", Export=false },
            new ObjectColumn { Name="L-HCP11",  ColumnType=ObjectType.String, Description = "2400, HCP-11; Repricing Unit for Measurement", Export=false },
            new ObjectColumn { Name="L-HCP12",  ColumnType=ObjectType.String, Description = "2400, HCP-12; Repricing Approved Service Unit Count", Export=false },
            new ObjectColumn { Name="L-HCP13",  ColumnType=ObjectType.String, Description = "2400, HCP-13; Repricing Reject Reason Code", Export=false },
            new ObjectColumn { Name="L-HCP14",  ColumnType=ObjectType.String, Description = "2400, HCP-14; Repricing Policy Compliance Code", Export=false },
            new ObjectColumn { Name="L-HCP15",  ColumnType=ObjectType.String, Description = "2400, HCP-15; Repricing Exception Code", Export=false },

            new ObjectColumn { Name="L-1st Adjudicated Payer ID",  ColumnType=ObjectType.String, Description = "2430, SVD-01; 1st Line Adjudicated Other Payer ID", Export=false },
            new ObjectColumn { Name="L-1st Ajd Paid",  ColumnType=ObjectType.Decimal, Description = "2430, SVD-02; 1st Line Adjudicated Amount", Export=false },
            new ObjectColumn { Name="L-1st Ajd Procedure Code",  ColumnType=ObjectType.String, Description = "2430, SVD-03; 1st Line Adjudicated Procedure Code", Export=false },
            new ObjectColumn { Name="L-1st Ajd Modifiers",  ColumnType=ObjectType.String, Description = "2430, SVD-03; 1st Line Adjudicated Modifiers", Export=false },
            new ObjectColumn { Name="L-1st Ajd Units",  ColumnType=ObjectType.String, Description = "2430, SVD-05; 1st Line Adjudicated Unit Counts", Export=false },
            new ObjectColumn { Name="L-1st Ajd Bundle No",  ColumnType=ObjectType.String, Description = "2430, SVD-06; 1st Line Adjudicated Bundle Number", Export=false },
            new ObjectColumn { Name="L-1st Ajd Adjustments",  ColumnType=ObjectType.String, Description = "2430, CAS; 1st Line Adjudicated Adjustments", Export=false },
            new ObjectColumn { Name="L-1st Ajd Payment Date",  ColumnType=ObjectType.Date, Description = "2430, DTP; 1st Line Adjudicated Payment Date", Export=false },
            new ObjectColumn { Name="L-1st Ajd Patient Liability",  ColumnType=ObjectType.Decimal, Description = "2430, AMT; 1st Line Adjudicated Remaining Patient Liability", Export=false },

            new ObjectColumn { Name="L-2nd Adjudicated Payer ID",  ColumnType=ObjectType.String, Description = "2430, SVD-01; 2nd Line Adjudicated Other Payer ID", Export=false },
            new ObjectColumn { Name="L-2nd Ajd Paid",  ColumnType=ObjectType.Decimal, Description = "2430, SVD-02; 2nd Line Adjudicated Amount", Export=false },
            new ObjectColumn { Name="L-2nd Ajd Procedure Code",  ColumnType=ObjectType.String, Description = "2430, SVD-03; 2nd Line Adjudicated Procedure Code", Export=false },
            new ObjectColumn { Name="L-2nd Ajd Modifiers",  ColumnType=ObjectType.String, Description = "2430, SVD-03; 2nd Line Adjudicated Modifiers", Export=false },
            new ObjectColumn { Name="L-2nd Ajd Units",  ColumnType=ObjectType.String, Description = "2430, SVD-05; 2nd Line Adjudicated Unit Counts", Export=false },
            new ObjectColumn { Name="L-2nd Ajd Bundle No",  ColumnType=ObjectType.String, Description = "2430, SVD-06; 2nd Line Adjudicated Bundle Number", Export=false },
            new ObjectColumn { Name="L-2nd Ajd Adjustments",  ColumnType=ObjectType.String, Description = "2430, CAS; 2nd Line Adjudicated Adjustments", Export=false },
            new ObjectColumn { Name="L-2nd Ajd Payment Date",  ColumnType=ObjectType.Date, Description = "2430, DTP; 2nd Line Adjudicated Payment Date", Export=false },
            new ObjectColumn { Name="L-2nd Ajd Patient Liability",  ColumnType=ObjectType.Decimal, Description = "2430, AMT; 2nd Line Adjudicated Remaining Patient Liability", Export=false },
        };

        /// <summary>
        /// Gives the full table layout: patient columns, then claim columns, then service-line
        /// columns. Export relies on this order, because each finished row holds patient cells
        /// first, then its claim's cells, then one service line's cells.
        /// </summary>
        public static List<ObjectColumn> AllColumns()
        {
            // A fresh list is built on every call, so callers can reorder or extend it without
            // touching the static lists. AddRange copies only references, though, so the
            // ObjectColumn instances are shared, and editing one changes the static definition
            // too.
            List<ObjectColumn> all = new List<ObjectColumn>();
            all.AddRange(ColumnDefs);
            all.AddRange(ColumnClaimDefs);
            all.AddRange(ColumnSvcLineDefs);
            return all;
        }

        /// <summary>
        /// Builds the export table for a batch of parsed files. The nested loops visit files,
        /// billing providers, subscribers and patients in list order, and every row is produced
        /// below the patient level. A file, provider or subscriber with no patients therefore adds
        /// nothing, and an empty c837s gives a table with columns and no rows. DuplicateRow is
        /// passed down to PatientRows unchanged.
        /// </summary>
        internal override OtTable Export(List<Data.H837.C837> c837s, bool DuplicateRow)
        {
            // The table's columns come from AllColumns, so each row built below must carry cells
            // in that combined order.
            OtTable table = new OtTable(H837I.AllColumns());

            // Group counter, shared across the whole batch. It goes up once per patient, not per
            // file or per claim, so groups are numbered 0, 1, 2 … in visiting order with no gaps.
            int i = 0;
            foreach (Data.H837.C837 h837 in c837s)
            {
                foreach (BillingProvider bp in h837.BillingProviders)
                {
                    foreach (Subscriber sub in bp.Subscribers)
                    {
                        foreach (Patient pat in sub.Patients)
                        {
                            // PatientRows may return several rows for one patient, because each
                            // claim and each service line can add rows. All of them belong to the
                            // same group.
                            var rows = PatientRows(bp, sub, pat, DuplicateRow);
                            foreach (var r in rows)
                            {
                                // Tags every row of this patient with the current counter. For
                                // example, two files where the first holds patients A and B and
                                // the second holds C give group 0 to all of A's rows, 1 to all of
                                // B's and 2 to all of C's, however many claims or lines each has.
                                r.Group = i;
                            }
                            // Rows are appended as a block right after tagging, so one patient's
                            // rows stay next to each other in table order.
                            table.Rows.AddRange(rows);
                            // The increment comes after the rows are added, so the first patient
                            // gets group 0.
                            i++;
                        }
                    }
                }
            }

            return table;
        }

        /// <summary>
        /// Builds the patient-level cells once and combines them with the rows from each of the
        /// patient's claims. The cell writes below follow ColumnDefs one for one, 14 patient cells,
        /// then 6 provider cells, then 12 payer and insured cells, for 32 in all. Most values use
        /// ?. so a missing Person, Name, Address, Provider or Payer gives a null cell instead of an
        /// exception. The formatted values ("N" for name, "A" for address, "DOB") come from the
        /// ToString overloads of the data objects.
        /// </summary>
        private List<ObjectRow> PatientRows(BillingProvider bp, Subscriber sub, Patient pat, bool DuplicateRow)
        {
            ObjectRow row_pat = new ObjectRow();
            // The combined name comes first, followed by its separate parts. This matches the
            // "Patient" column and the four non-export "P Last" through "P Suffix" columns.
            row_pat.Add(pat.ToString("N"));                                     // Patient Name 
            row_pat.Add(pat.Person?.Name?.Last);                                // P Last Name
            row_pat.Add(pat.Person?.Name?.First);                               // P First Name
            row_pat.Add(pat.Person?.Name?.Middle);                              // P Middle Name
            row_pat.Add(pat.Person?.Name?.Suffix);                              // P Suffix Name
            // The patient birth date goes in through the "DOB" format of the patient object, while
            // the insured birth date further down is read straight from sub.Person?.DOB. Both sit
            // in Date-typed columns.
            row_pat.Add(pat.ToString("DOB"));                                   // P Dob
            row_pat.Add(pat.Person?.Gender);                                    // P Sex
            // Combined address, followed by its five parts, in the same order as the "Address"
            // through "P Zip" columns.
            row_pat.Add(pat.ToString("A"));                                     // P Address
            row_pat.Add(pat.Person?.Address?.Address);                          // P Address 1
            row_pat.Add(pat.Person?.Address?.Address2);                         // P Address 2
            row_pat.Add(pat.Person?.Address?.City);                             // P City
            row_pat.Add(pat.Person?.Address?.State);                            // P State
            row_pat.Add(pat.Person?.Address?.Zip);                              // P Zip
            row_pat.Add(pat.RelationshipCode);                                  // Relation Code

            // The six billing-provider and pay-to cells are written through Cells.Add directly,
            // yet they still hold positions 15 to 20, matching "Billing Provider" through "Pay-To
            // Address".
            row_pat.Cells.Add(bp.Provider?.ToString("N"));                      // BP Name
            row_pat.Cells.Add(bp.Provider?.NPI);                                // BP NPI
            row_pat.Cells.Add(bp.Provider?.TaxID);                              // BP Tax ID
            row_pat.Cells.Add(bp.Provider?.Address?.ToString());                // BP Address
            // PayTo is read with ?. so a provider with no pay-to entry leaves both pay-to cells
            // null and the later cells stay in their positions.
            row_pat.Cells.Add(bp.PayTo?.ToString("N"));                         // PayTo Name
            row_pat.Cells.Add(bp.PayTo?.ToString("A"));                         // PayTo Address

            // Payer and insured values come from the subscriber, not the patient. Every patient
            // under the same subscriber therefore repeats these 12 cells.
            row_pat.Add(sub.Payer?.ToString("N"));                              // Payer Name
            row_pat.Add(sub.Payer?.Name?.IdCode?.ToString());                   // Payer ID
            row_pat.Add(sub.ToString("N"));                                     // Ins Name
            row_pat.Add(sub.Person?.Name?.Last);                                // I Last Name
            row_pat.Add(sub.Person?.Name?.First);                               // I First Name
            row_pat.Add(sub.Person?.Name?.Middle);                              // I Middle Name
            row_pat.Add(sub.Person?.Name?.Suffix);                              // I Suffix Name
            row_pat.Add(sub.Person?.DOB);                                       // Ins Dob
            row_pat.Add(sub.Person?.Gender);                                    // Ins Sex
            // The insured ID is the Code of the insured name's IdCode. The payer ID above is the
            // whole IdCode turned into a string.
            row_pat.Add(sub.Person?.Name?.IdCode?.Code);                        // Ins ID
            row_pat.Add(sub.GroupPolicyNumber);                                 // Policy No
            row_pat.Add(sub.GroupPolicyName);                                   // Group Plan

            // Claim rows from all of the patient's claims are gathered into one list, keeping
            // claim order and then service-line order. If the patient has no claims, the list
            // stays empty and is still passed on.
            var rows_claim = new List<ObjectRow>();
            foreach (var c in pat.Claims)
            {
                // Each claim can give several rows, one per service line, or a single padded row
                // when it has none.
                rows_claim.AddRange(Claim(c, DuplicateRow));
            }
            // Combines the patient row with the gathered claim rows, using the caller's
            // DuplicateRow. The claim level below always passes true instead.
            return row_pat.AppendChildRows(rows_claim, DuplicateRow);
        }

        /// <summary>
        /// Builds the claim-level rows for one 2300 loop. Only the institutional ClaimI type is
        /// accepted. The cells are written in ColumnClaimDefs order: 19 control and date cells, 7
        /// diagnosis and procedure cells, 6 provider cells, then Remarks, Total Charge and TOB,
        /// then 13 HCP cells, then two other-subscriber blocks. The finished claim row is then
        /// combined with its service-line rows.
        /// </summary>
        private List<ObjectRow> Claim(Data.H837.Claim claim837, bool DuplicateRow)
        {
            // Institutional export handles only ClaimI. Any other Claim subtype stops the whole
            // Export with an exception rather than being skipped, so one wrong claim type fails
            // the batch.
            if (!(claim837 is Data.H837.ClaimI))
            {
                throw new Exception("Claim loop 2300 is not Claim for 837 Institution.");
            }

            // After the type check the cast cannot fail. From here on, the ClaimI-only fields such
            // as admission, type of bill and condition codes can be read.
            var c = (Data.H837.ClaimI)claim837;
            ObjectRow row_ctrl = new ObjectRow();
            row_ctrl.Add(c.PatientControlNo);           // Pat Ctrl No
            row_ctrl.Add(c.MedicalRecordNo);               // Medical Rec No
            row_ctrl.Add(c.StatementBeginDate);            // Statement From
            row_ctrl.Add(c.StatementEndDate);              // Statement To
            // AdmissionDateTime is nullable, so both of these cells are null when no admission is
            // present. Otherwise one value is split over two columns. An admission at 14:30 gives
            // the date with its time part cleared in "Admission Date" and 14 in the Integer column
            // "Adm Hr", so the minutes are dropped.
            row_ctrl.Add(c.AdmissionDateTime?.Date);                   // Admission Date
            row_ctrl.Add(c.AdmissionDateTime?.Hour);                   // Adm Hr
            row_ctrl.Add(c.AdmissionTypeCode);             // Adm Type
            row_ctrl.Add(c.AdmissionSourceCode);             // Adm Source
            row_ctrl.Add(c.PatientStatusCode);             // Pat Status
            // Condition, occurrence and value codes are passed in as the claim object holds them.
            // How they are turned into text is left to ObjectRow.
            row_ctrl.Add(c.ConditionCodes);             // Conditon Codes
            row_ctrl.Add(c.OccCodeDate);             // Occ Date
            row_ctrl.Add(c.OccCodeSpan);             // Occ Span
            row_ctrl.Add(c.ValueCodeAmount);             // Value Codes
            row_ctrl.Add(c.ROI);                           // ROI
            row_ctrl.Add(c.BenefitAssignment);             // AoB
            row_ctrl.Add(c.PatientAmountPaid);  // PatientAmountPaid
            row_ctrl.Add(c.PriorAuthoNo);                   // Auth No
            row_ctrl.Add(c.PayerClaimControlNo);            //  Payer Ctrl No
            // The VAN trace number fills the "CH Claim ID" column, which is marked Export = false
            // but still takes this position.
            row_ctrl.Add(c.VANTraceNo);                     //  CH Claim ID

            row_ctrl.Add(c.PrincipleDiagCode);             // Pri Code
            row_ctrl.Add(c.OtherDiagCodes);             // Other Diag Codes
            row_ctrl.Add(c.AdmittingCode);             // Adm Code
            row_ctrl.Add(c.PatientReasonCodes);             // Pat Reason
            row_ctrl.Add(c.PrincipleProcCode);             // Pri Proc Code
            row_ctrl.Add(c.PrincipleProcDate);             // Pri Proc Date
            row_ctrl.Add(c.OtherProcCodesDates);             // Other Proc

            // Each doctor name is formatted with the Name's own ToString. A missing provider or
            // name leaves the cell null, so the NPI cell after it still lands in its own column.
            row_ctrl.Add(c.AttendingProvider?.Name?.ToString());             // Attending Dr
            row_ctrl.Add(c.AttendingProvider?.NPI);             // Attending NPI
            row_ctrl.Add(c.OperatingPhysician?.Name?.ToString());             // Operating Dr
            row_ctrl.Add(c.OperatingPhysician?.NPI);             // Operating NPI
            row_ctrl.Add(c.OtherOperatingPhysician?.Name?.ToString());             // Other Phy Dr
            row_ctrl.Add(c.OtherOperatingPhysician?.NPI);             // Other Phy NPI
            // Notes has no ?. here, unlike the provider fields, so every ClaimI that reaches this
            // point must have Notes set, or a NullReferenceException ends the export.
            row_ctrl.Add(c.Notes.ToString());             // Notes
            row_ctrl.Add(c.TotalCharge);                        // Charge
            row_ctrl.Add(c.TypeOfBill);                   // TOB
            // HCP is also read without a null check, so the claim's repricing object must exist.
            // Exactly 13 fields are written, with HCP09 and HCP10 left out, to match the 13 HCP
            // columns in ColumnClaimDefs.
            row_ctrl.Add(c.HCP.HCP01);
            row_ctrl.Add(c.HCP.HCP02);
            row_ctrl.Add(c.HCP.HCP03);
            row_ctrl.Add(c.HCP.HCP04);
            row_ctrl.Add(c.HCP.HCP05);
            row_ctrl.Add(c.HCP.HCP06);
            row_ctrl.Add(c.HCP.HCP07);
            row_ctrl.Add(c.HCP.HCP08);
            row_ctrl.Add(c.HCP.HCP11);
            row_ctrl.Add(c.HCP.HCP12);
            row_ctrl.Add(c.HCP.HCP13);
            row_ctrl.Add(c.HCP.HCP14);
            row_ctrl.Add(c.HCP.HCP15);

            // The first and second other-subscriber blocks are added as whole row segments, always
            // both. This keeps the claim row the same width whether the claim has zero, one or two
            // other payers. The index picks which block OtherSubscriber2300 builds.
            row_ctrl.AddRow(OtherSubscriber2300(c, 1)); // OS1
            row_ctrl.AddRow(OtherSubscriber2300(c, 2)); // OS2

            // The claim row is combined with its service-line rows with the duplicate flag set to
            // true, whatever the caller chose at patient level. ServiceLines never returns an
            // empty list, so every claim adds at least one row.
            return row_ctrl.AppendChildRows(ServiceLines(c.ServiceLines), true);
        }

        /// <summary>
        /// Builds one row per 2400 service line, with cells written in ColumnSvcLineDefs order: 10
        /// line fields, 15 HCP fields, then the two 2430 adjudication blocks. A null or empty list
        /// is treated as one blank line, so the claim above still shows up in the table.
        /// </summary>
        private List<ObjectRow> ServiceLines(List<Data.H837.ServiceLine> sls)
        {
            List<ObjectRow> rows = new List<ObjectRow>();
            // Null and empty are handled the same way. Either gives exactly one row.
            if (sls == null || sls.Count == 0)
            {
                // The padding row is created from the service-line column count (43 entries), so
                // it has the same width as a real line row and the columns after it do not shift.
                ObjectRow row = new ObjectRow(H837I.ColumnSvcLineDefs.Count);
                rows.Add(row);
            }
            else
            {
                foreach (var o in sls)
                {
                    // Only ServiceLineI is accepted. Any other subtype throws and ends the whole
                    // export, just like the claim type check above.
                    if (!(o is Data.H837.ServiceLineI))
                    {
                        throw new Exception("Service line loop 2400 is not ServiceLineP.");
                    }
                    // After the type check the cast is safe. It gives access to the institutional
                    // fields NUBC and ChargedNotCovered.
                    var sl = (ServiceLineI)o;
                    ObjectRow row_sl = new ObjectRow();
                    // The line number from LX goes in the Integer column "Line #". The order of
                    // rows follows the list order, not this number.
                    row_sl.Add(sl.LineNumber);                      // Line No
                    row_sl.Add(sl.NUBC);                            // Rev Code
                    // The procedure code object fills three cells: the code in the "c" format, the
                    // modifiers as one string, and its description. A missing ProcedureCode leaves
                    // all three null without shifting later cells.
                    row_sl.Add(sl.ProcedureCode?.ToString("c"));    // HCPCS
                    row_sl.Add(sl.ProcedureCode?.Modifiers2String());    // Modifiers
                    row_sl.Add(sl.ProcedureCode?.Description); // Procedure Code Description
                    row_sl.Add(sl.ServiceDate);                   // Service Date
                    row_sl.Add(sl.ServiceEndDate);                  // Service End Date
                    // Quantity fills the Float column "Service Unit", and the two charge fields
                    // after it fill Decimal columns.
                    row_sl.Add(sl.Quantity);                        // Service Unit
                    row_sl.Add(sl.Charged);                         // Charged
                    row_sl.Add(sl.ChargedNotCovered);               // Not Covered
                    // HCP is read without ?. so every service line needs a repricing object.
                    // Unlike the claim level, all 15 fields including HCP09 and HCP10 are written
                    // here, matching the 15 L-HCP columns.
                    row_sl.Add(sl.HCP.HCP01);
                    row_sl.Add(sl.HCP.HCP02);
                    row_sl.Add(sl.HCP.HCP03);
                    row_sl.Add(sl.HCP.HCP04);
                    row_sl.Add(sl.HCP.HCP05);
                    row_sl.Add(sl.HCP.HCP06);
                    row_sl.Add(sl.HCP.HCP07);
                    row_sl.Add(sl.HCP.HCP08);
                    row_sl.Add(sl.HCP.HCP09);
                    row_sl.Add(sl.HCP.HCP10);
                    row_sl.Add(sl.HCP.HCP11);
                    row_sl.Add(sl.HCP.HCP12);
                    row_sl.Add(sl.HCP.HCP13);
                    row_sl.Add(sl.HCP.HCP14);
                    row_sl.Add(sl.HCP.HCP15);

                    // Both line-adjudication blocks are always added, first then second, so every
                    // line row has the full width whether the line was adjudicated by zero, one or
                    // two other payers.
                    row_sl.AddRow(LineAdjudicationInfo2430(sl, 1));
                    row_sl.AddRow(LineAdjudicationInfo2430(sl, 2));
                    // Each line row is added in list order after its adjudication blocks are
                    // filled in. Claim then combines these rows with the claim row.
                    rows.Add(row_sl);
                }
            }
            // The returned list always holds at least one row: the padding row, or one row per
            // service line.
            return rows;
        }
    }
}
