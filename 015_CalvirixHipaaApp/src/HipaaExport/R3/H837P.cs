/*
 * Flattens parsed professional 837 claim data into one table. Export walks every file's billing
 * providers, subscribers and patients. For each patient, PatientRows writes the patient-level
 * cells, Claim writes the claim-level cells and ServiceLines writes one row per service line. Each
 * level's row is joined to its child rows through AppendChildRows, so a finished row carries
 * patient, claim and service-line cells side by side. Cells are positional: the order of Add calls
 * across the three builders must match ColumnDefs, which holds 42 patient-level, 89 claim-level
 * and 58 service-line columns. GetLineCount caches the size of the service-line block, and
 * PWKCodes collapses attachment segments into one cell.
 */
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.App.HipaaExport.R3.H837Sub;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.Data.Segment;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Hipaa.App.HipaaExport.R3
{
    /// <summary>
    /// Professional-claim variant of H837: every claim it exports must be a ClaimP and every
    /// service line a ServiceLineP, otherwise Claim or ServiceLines throws.
    /// </summary>
    class H837P : H837
    {
        #region Object Definition

        /// <summary>
        /// Column schema for the export, in exact cell order. The builder methods add cells by
        /// position, so inserting, removing or reordering an entry here needs the matching Add call
        /// moved in PatientRows, Claim or ServiceLines, or every later column shifts. Entries
        /// marked Export=false still get a cell from the builders and still occupy a position. The
        /// tail from "Line #" to the end is the service-line block measured by GetLineCount, so
        /// service-line columns must stay last.
        /// </summary>
        static readonly List<ObjectColumn> ColumnDefs = new List<ObjectColumn>()
        {
            new ObjectColumn { Name="Patient", ColumnType=ObjectType.String, Description="2010CA NM1, Patient Name"},
            new ObjectColumn { Name="P Last", ColumnType=ObjectType.String, Description="2010CA NM1, Patient Last Name", Export=false},
            new ObjectColumn { Name="P First", ColumnType=ObjectType.String, Description="2010CA NM1, Patient First Name", Export=false},
            new ObjectColumn { Name="P Middle", ColumnType=ObjectType.String, Description="2010CA NM1, Patient Middle Name", Export=false},
            new ObjectColumn { Name="P Suffix", ColumnType=ObjectType.String, Description="2010CA NM1, Patient Name Suffix", Export=false},
            new ObjectColumn { Name="Dob", ColumnType=ObjectType.Date, Description="2010CA DMG, Patient Date of Birth"},
            new ObjectColumn { Name="Sex", ColumnType=ObjectType.String, Description="2010CA DMG, Patient Gender"},
            new ObjectColumn { Name="Address", ColumnType=ObjectType.String, Description="2010CA N3 N4, Patient Address"},
            new ObjectColumn { Name="P Address", ColumnType=ObjectType.String, Description="2010CA N3, Patient Address Line 1", Export=false},
            new ObjectColumn { Name="P Address2", ColumnType=ObjectType.String, Description="2010CA N3, Patient Address Line 2", Export=false},
            new ObjectColumn { Name="P City", ColumnType=ObjectType.String, Description="2010CA N4, Patient Address City", Export=false},
            new ObjectColumn { Name="P State", ColumnType=ObjectType.String, Description="2010CA N4, Patient Address State", Export=false},
            new ObjectColumn { Name="P Zip", ColumnType=ObjectType.String, Description="2010CA N4, Patient Address Zip", Export=false},
            new ObjectColumn { Name="Relation", ColumnType=ObjectType.String, Description="2000C PAT, Relationship Code" },
            new ObjectColumn { Name="Insured", ColumnType=ObjectType.String, Description="2010BA, NM1; Insured Name"},
            new ObjectColumn { Name="I Last", ColumnType=ObjectType.String, Description="2010BA, NM1; Insured Last Name", Export=false},
            new ObjectColumn { Name="I First", ColumnType=ObjectType.String, Description="2010BA, NM1; Insured First Name", Export=false},
            new ObjectColumn { Name="I Middle", ColumnType=ObjectType.String, Description="2010BA, NM1; Insured Middle Name", Export=false},
            new ObjectColumn { Name="I Suffix", ColumnType=ObjectType.String, Description="2010BA, NM1; Insured Suffix Name", Export=false},
            new ObjectColumn { Name="Insured ID", ColumnType=ObjectType.String, Description="2010BA, NM1; Insured ID"},
            new ObjectColumn { Name="Insured Policy", ColumnType=ObjectType.String, Description="2000B, SBR; Policy Number"},
            new ObjectColumn { Name="Ins Dob", ColumnType=ObjectType.Date, Description="2010BA, DMG; Insured Date of Birth"},
            new ObjectColumn { Name="Ins Sex", ColumnType=ObjectType.String, Description="2010BA, DMG; Insured Gender"},
            new ObjectColumn { Name="Insured Address", ColumnType=ObjectType.String, Description="2010BA, N3 N4; Insured Address"},
            new ObjectColumn { Name="I Address", ColumnType=ObjectType.String, Description="2010BA, N3; Insured Address Line 1", Export=false},
            new ObjectColumn { Name="I Address2", ColumnType=ObjectType.String, Description="2010BA, N3; Insured Address Line 2", Export=false},
            new ObjectColumn { Name="I City", ColumnType=ObjectType.String, Description="2010BA, N4; Insured Address City", Export=false},
            new ObjectColumn { Name="I State", ColumnType=ObjectType.String, Description="2010BA, N4; Insured Address State", Export=false},
            new ObjectColumn { Name="I Zip", ColumnType=ObjectType.String, Description="2010BA, N4; Insured Address Zip", Export=false},
            new ObjectColumn { Name="Payer", ColumnType=ObjectType.String, Description="2010BB NM1; Payer Name"},
            new ObjectColumn { Name="Payer ID", ColumnType=ObjectType.String, Description="2010BB NM1; Payer ID"},
            new ObjectColumn { Name="Other Insured", ColumnType=ObjectType.String, Description="2330A, NM1; Other Insured Name"},
            new ObjectColumn { Name="Other Policy", ColumnType=ObjectType.String, Description="2320 SBR-03; Other Insured Policy or Group No,"},
            new ObjectColumn { Name="Other Plan", ColumnType=ObjectType.String, Description="2320 SBR-04; Other Insurance Plan"},
            new ObjectColumn { Name="Billing Provider", ColumnType=ObjectType.String, Description="2010AA, NM1; Billing Provider Name"},
            new ObjectColumn { Name="BP NPI", ColumnType=ObjectType.String, Description="2010AA NM1; Billing Provider NPI"},
            new ObjectColumn { Name="Billing Provider Address", ColumnType=ObjectType.String, Description="2010AA, N3 N4; Billing Provider Address", Export=false},
            new ObjectColumn { Name="BP Address", ColumnType=ObjectType.String, Description="2010AA, N3; Billing Provider Address Line 1", Export=false},
            new ObjectColumn { Name="BP Address2", ColumnType=ObjectType.String, Description="2010AA, N3; Billing Provider Address Line 2", Export=false},
            new ObjectColumn { Name="BP City", ColumnType=ObjectType.String, Description="2010AA, N4; Billing Provider Address City", Export=false},
            new ObjectColumn { Name="BP State", ColumnType=ObjectType.String, Description="201AA, N4; Billing Provider Address State", Export=false},
            new ObjectColumn { Name="BP Zip", ColumnType=ObjectType.String, Description="2010AA, N4; Billing Provider Address Zip", Export=false},
            new ObjectColumn { Name="Control No", ColumnType=ObjectType.String, Description="2300, CLM-01; Patient Control Number"},
            new ObjectColumn { Name="Total Charge", ColumnType=ObjectType.Money, Description="2300, CLM-02; Total Charge"},
            new ObjectColumn { Name="TOB", ColumnType=ObjectType.String, Description="2300, CLM-05; Type of Bill"},
            new ObjectColumn { Name="Facility", ColumnType=ObjectType.String, Description="2300, CLM-05-1; Claim Place of Service Code", Export=false},
            new ObjectColumn { Name="Freq", ColumnType=ObjectType.String, Description="2300, CLM-05-3; Claim Frequency Code", Export=false},
            new ObjectColumn { Name="Provider Signature", ColumnType=ObjectType.String, Description="2300, CLM-06; Provider Signature on File Code", Export=false},
            new ObjectColumn { Name="Accept Assignment", ColumnType=ObjectType.String, Description="2300, CLM-07; Provider Accept Assignment Code", Export=false},
            new ObjectColumn { Name="Benefit Assignment", ColumnType=ObjectType.String, Description="2300, CLM-08; Benefit Assignment Code", Export=false},
            new ObjectColumn { Name="ROI", ColumnType=ObjectType.String, Description="2300, CLM-09; Release of Information Code", Export=false},
            new ObjectColumn { Name="Rendering Provider", ColumnType=ObjectType.String, Description="2310A, NM1; Rendering Provider Name"},
            new ObjectColumn { Name="RP NPI", ColumnType=ObjectType.String, Description="2310A, NM1; Rendering Provider NPI"},
            new ObjectColumn { Name="Ill Onset", ColumnType=ObjectType.Date, Description="2300, DTP Q-431; Illness Onset Date"},
            new ObjectColumn { Name="Initial Treatment", ColumnType=ObjectType.Date, Description="2300, DTP Q-454; Initial Treatment Date"},
            new ObjectColumn { Name="Accident", ColumnType=ObjectType.Date, Description="2300, DTP Q-439; Accident Date"},
            new ObjectColumn { Name="First Contact", ColumnType=ObjectType.Date, Description="2300, DTP Q-444; Property and Casualty Claim First Contact Date"},
            new ObjectColumn { Name="Not Work Start", ColumnType=ObjectType.Date, Description="2300, DTP Q-360; Disability Start Date"},
            new ObjectColumn { Name="Not Work End", ColumnType=ObjectType.Date, Description="2300, DTP-361; Disability End Date"},
            new ObjectColumn { Name="Hospital Start", ColumnType=ObjectType.Date, Description="2300, DTP Q-435; Admission Date"},
            new ObjectColumn { Name="Hospital End", ColumnType=ObjectType.Date, Description="2300, DTP Q-096; Discharge Date"},
            new ObjectColumn { Name="Lab", ColumnType=ObjectType.String, Description="2400, PS1; Outside Service Purchased, Y/N"},
            new ObjectColumn { Name="Lab Charge", ColumnType=ObjectType.Money, Description="2400, PS1; Purchased Service Charge"},
            new ObjectColumn { Name="Claim PWK Type", ColumnType=ObjectType.String, Description="2300, PWK-01; Attachment Report Type Code", Export=false},
            new ObjectColumn { Name="Claim PWK Txm", ColumnType=ObjectType.String, Description="2300, PWK-02; Attachment Transmission Code", Export=false},
            new ObjectColumn { Name="Claim PWK Ctrl No", ColumnType=ObjectType.String, Description="2300, PWK-06; Attachment Control Number", Export=false},
            new ObjectColumn { Name="Payer Ctrl No", ColumnType=ObjectType.String, Description="2300, REF Q-F8; Payer Claim Control Number"},
            new ObjectColumn { Name="Autho Code", ColumnType=ObjectType.String, Description="2300, REF Q-G1; Prior Authorization Code"},
            new ObjectColumn { Name="Referral", ColumnType=ObjectType.String, Description="2300, REF Q-9F; Referral Number", Export=false},
            new ObjectColumn { Name="MRN", ColumnType=ObjectType.String, Description="2300, REF Q-EA; Medical Record Number", Export=false},
            new ObjectColumn { Name="CH Claim ID", ColumnType=ObjectType.String, Description="2300, REF Q-D9; Clearinghouse Claim ID", Export=false},
            new ObjectColumn { Name="Claim K3", ColumnType=ObjectType.String, Description="2300 K3; File Informatioin", Export=false},
            new ObjectColumn { Name="Claim Note", ColumnType=ObjectType.String, Description="2300, NTE; Claim Note", Export=false},
            new ObjectColumn { Name="ICD A", ColumnType=ObjectType.String, Description="2300 HI, Diagnosis Code"},
            new ObjectColumn { Name="ICD B", ColumnType=ObjectType.String, Description="2300 HI, Diagnosis Code"},
            new ObjectColumn { Name="ICD C", ColumnType=ObjectType.String, Description="2300 HI, Diagnosis Code"},
            new ObjectColumn { Name="ICD D", ColumnType=ObjectType.String, Description="2300 HI, Diagnosis Code"},
            new ObjectColumn { Name="ICD E", ColumnType=ObjectType.String, Description="2300 HI, Diagnosis Code"},
            new ObjectColumn { Name="ICD F", ColumnType=ObjectType.String, Description="2300 HI, Diagnosis Code"},
            new ObjectColumn { Name="ICD G", ColumnType=ObjectType.String, Description="2300 HI, Diagnosis Code"},
            new ObjectColumn { Name="ICD H", ColumnType=ObjectType.String, Description="2300 HI, Diagnosis Code"},
            new ObjectColumn { Name="ICD I", ColumnType=ObjectType.String, Description="2300 HI, Diagnosis Code"},
            new ObjectColumn { Name="ICD J", ColumnType=ObjectType.String, Description="2300 HI, Diagnosis Code"},
            new ObjectColumn { Name="ICD K", ColumnType=ObjectType.String, Description="2300 HI, Diagnosis Code"},
            new ObjectColumn { Name="ICD L", ColumnType=ObjectType.String, Description="2300 HI, Diagnosis Code"},
            new ObjectColumn { Name="HCP01", ColumnType=ObjectType.String, Description="2300, HCP-01; Pricing Methodology", Export=false},
            new ObjectColumn { Name="HCP02", ColumnType=ObjectType.String, Description="2300, HCP-02; Repriced Allowed Amount", Export=false},
            new ObjectColumn { Name="HCP03", ColumnType=ObjectType.String, Description="2300, HCP-03; Repriced Saving Amount", Export=false},
            new ObjectColumn { Name="HCP04", ColumnType=ObjectType.String, Description="2300, HCP-04; Repricing Organization ID", Export=false},
            new ObjectColumn { Name="HCP05", ColumnType=ObjectType.String, Description="2300, HCP-05; Repricing Per Diem or Flat Rate Amount", Export=false},
            new ObjectColumn { Name="HCP06", ColumnType=ObjectType.String, Description="2300, HCP-06; Repricing Approved DRG Code", Export=false},
            new ObjectColumn { Name="HCP07", ColumnType=ObjectType.String, Description="2300, HCP-07; Repricing Approved Amount", Export=false},
            new ObjectColumn { Name="HCP13", ColumnType=ObjectType.String, Description="2300, HCP-13; Repricing Reject Reason Code", Export=false},
            new ObjectColumn { Name="HCP14", ColumnType=ObjectType.String, Description="2300, HCP-14; Repricing Policy Compliance Code", Export=false},
            new ObjectColumn { Name="HCP15", ColumnType=ObjectType.String, Description="2300, HCP-15; Repricing Exception Code", Export=false},
            new ObjectColumn { Name="1st Other Sub Name", ColumnType=ObjectType.String, Description="2330A, NM1; 1st Other Subscriber Name", Export=false},
            new ObjectColumn { Name="1st OS Member ID", ColumnType=ObjectType.String, Description="2330A, NM1-09; 1st Other Subscriber Member ID", Export=false},
            new ObjectColumn { Name="1st OS Address", ColumnType=ObjectType.String, Description="2330A, N3, N4; 1st Other Subscriber Address", Export=false},
            new ObjectColumn { Name="1st OS Payer Name", ColumnType=ObjectType.String, Description="2330B, NM1; 1st Other Subscriber Payer", Export=false},
            new ObjectColumn { Name="1st OS Payer ID", ColumnType=ObjectType.String, Description="2330B, NM1-09; 1st Other Subscriber Payer ID", Export=false},
            new ObjectColumn { Name="1st OS Relationship", ColumnType=ObjectType.String, Description="2320, SBR-02; 1st Other Subscriber Relationsip Code", Export=false},
            new ObjectColumn { Name="1st OS Payer Sequence No", ColumnType=ObjectType.String, Description="2320, SBR-01; 1st Other Subscriber Payer Sequence Number", Export=false},
            new ObjectColumn { Name="1st OS Group Policy No", ColumnType=ObjectType.String, Description="2320, SBR-03; 1st Other Subscriber Group Policy Number", Export=false},
            new ObjectColumn { Name="1st OS Group Policy Name", ColumnType=ObjectType.String, Description="2320, SBR-04; 1st Other Subscriber Group Policy Name", Export=false},
            new ObjectColumn { Name="1st OS Insurance Type", ColumnType=ObjectType.String, Description="2320, SBR-05; 1st Other Subscriber Insurance Type Code", Export=false},
            new ObjectColumn { Name="1st OS Filing Code", ColumnType=ObjectType.String, Description="2320, SBR-09; 1st Other Subscriber Filing Code", Export=false},
            new ObjectColumn { Name="1st OS Filing Adjustments", ColumnType=ObjectType.String, Description="2320, CAS; 1st Other Subscriber Adjustments", Export=false},
            new ObjectColumn { Name="1st OS Payer Paid Amt", ColumnType=ObjectType.Money, Description="2320, AMT Q-D; 1st Other Subscriber Payer Paid Amount", Export=false},
            new ObjectColumn { Name="1st OS Non Covered Amt", ColumnType=ObjectType.Money, Description="2320, AMT Q-A8; 1st Other Subscriber Non-Covered Amount", Export=false},
            new ObjectColumn { Name="1st OS Patient Liability Amt", ColumnType=ObjectType.Money, Description="2320, AMT Q-EAF; 1st Other Subscriber Remaining Patient Liability Amount", Export=false},
            new ObjectColumn { Name="1st OS Benefit Asign", ColumnType=ObjectType.String, Description="2320, OI-03; 1st Other Subscriber Benefit Assignment Code", Export=false},
            new ObjectColumn { Name="1st OS Patient Signature", ColumnType=ObjectType.String, Description="2320, OI-04; 1st Other Subscriber Patient Signature Code", Export=false},
            new ObjectColumn { Name="1st OS ROI", ColumnType=ObjectType.String, Description="2320, OI-06; 1st Other Subscriber Release of Info Code", Export=false},
            new ObjectColumn { Name="2nd Other Sub Name", ColumnType=ObjectType.String, Description="2330A, NM1; 2nd Other Subscriber Name", Export=false},
            new ObjectColumn { Name="2nd OS Member ID", ColumnType=ObjectType.String, Description="2330A, NM1-09; 2nd Other Subscriber Member ID", Export=false},
            new ObjectColumn { Name="2nd OS Address", ColumnType=ObjectType.String, Description="2330A, N3, N4; 2nd Other Subscriber Address", Export=false},
            new ObjectColumn { Name="2nd OS Payer Name", ColumnType=ObjectType.String, Description="2330B, NM1; 2nd Other Subscriber Payer", Export=false},
            new ObjectColumn { Name="2nd OS Payer ID", ColumnType=ObjectType.String, Description="2330B, NM1-09; 2nd Other Subscriber Payer ID", Export=false},
            new ObjectColumn { Name="2nd OS Relationship", ColumnType=ObjectType.String, Description="2320, SBR-02; 2nd Other Subscriber Relationsip Code", Export=false},
            new ObjectColumn { Name="2nd OS Payer Sequence No", ColumnType=ObjectType.String, Description="2320, SBR-01; 2nd Other Subscriber Payer Sequence Number", Export=false},
            new ObjectColumn { Name="2nd OS Group Policy No", ColumnType=ObjectType.String, Description="2320, SBR-03; 2nd Other Subscriber Group Policy Number", Export=false},
            new ObjectColumn { Name="2nd OS Group Policy Name", ColumnType=ObjectType.String, Description="2320, SBR-04; 2nd Other Subscriber Group Policy Name", Export=false},
            new ObjectColumn { Name="2nd OS Insurance Type", ColumnType=ObjectType.String, Description="2320, SBR-05; 2nd Other Subscriber Insurance Type Code", Export=false},
            new ObjectColumn { Name="2nd OS Filing Code", ColumnType=ObjectType.String, Description="2320, SBR-09; 2nd Other Subscriber Filing Code", Export=false},
            new ObjectColumn { Name="2nd OS Filing Adjustments", ColumnType=ObjectType.String, Description="2320, CAS; 2nd Other Subscriber Adjustments", Export=false},
            new ObjectColumn { Name="2nd OS Payer Paid Amt", ColumnType=ObjectType.Money, Description="2320, AMT Q-D; 2nd Other Subscriber Payer Paid Amount", Export=false},
            new ObjectColumn { Name="2nd OS Non Covered Amt", ColumnType=ObjectType.Money, Description="2320, AMT Q-A8; 2nd Other Subscriber Non-Covered Amount", Export=false},
            new ObjectColumn { Name="2nd OS Patient Liability Amt", ColumnType=ObjectType.Money, Description="2320, AMT Q-EAF; 2nd Other Subscriber Remaining Patient Liability Amount", Export=false},
            new ObjectColumn { Name="2nd OS Benefit Asign", ColumnType=ObjectType.String, Description="2320, OI-03; 2nd Other Subscriber Benefit Assignment Code", Export=false},
            new ObjectColumn { Name="2nd OS Patient Signature", ColumnType=ObjectType.String, Description="2320, OI-04; 2nd Other Subscriber Patient Signature Code", Export=false},
            new ObjectColumn { Name="2nd OS ROI", ColumnType=ObjectType.String, Description="2320, OI-06; 2nd Other Subscriber Release of Info Code", Export=false},

            new ObjectColumn { Name="Line #", ColumnType=ObjectType.Int, Description="2400 LX; Line number"},
            new ObjectColumn { Name="Service Start", ColumnType=ObjectType.Date, Description="2400 DTP Q-472; Service Begin Date"},
            new ObjectColumn { Name="Service End", ColumnType=ObjectType.Date, Description="2400 DTP Q-472; Service End Date"},
            new ObjectColumn { Name="POS", ColumnType=ObjectType.String, Description="2400 SV1-05; Place of Service"},
            new ObjectColumn { Name="EMG", ColumnType=ObjectType.String, Description="2400 SV1-09; Emergency Indicator"},
            new ObjectColumn { Name="Proc Code", ColumnType=ObjectType.String, Description="2400 SV1-01; Procedure code"},
            new ObjectColumn { Name="Modifiers 1-4", ColumnType=ObjectType.String, Description="2400 SV1-01; Procedure code modifiers"},
            new ObjectColumn { Name="Charged", ColumnType=ObjectType.Money, Description="2400 SV1-02; Line item charged amount"},
            new ObjectColumn { Name="Quantity", ColumnType=ObjectType.Number, Description="2400 SV1-04; Service Unit Count"},
            new ObjectColumn { Name="DC Pointers", ColumnType=ObjectType.String, Description="2400 SV1-07; Diagnostic Code Pointers"},
            new ObjectColumn { Name="DC P1", ColumnType=ObjectType.Int, Description="2400 SV1-07; Diagnostic Code Pointer 1", Export=false},
            new ObjectColumn { Name="DC P2", ColumnType=ObjectType.Int, Description="2400 SV1-07; Diagnostic Code Pointer 2", Export=false},
            new ObjectColumn { Name="DC P3", ColumnType=ObjectType.Int, Description="2400 SV1-07; Diagnostic Code Pointer 3", Export=false},
            new ObjectColumn { Name="DC P4", ColumnType=ObjectType.Int, Description="2400 SV1-07; Diagnostic Code Pointer 4", Export=false},
            new ObjectColumn { Name="Family", ColumnType=ObjectType.String, Description="2400 SV1-12; Family Planning Indicator"},
            new ObjectColumn { Name="Line RP NPI", ColumnType=ObjectType.String, Description="2420A NM1; Rendering Provider Name"},
            new ObjectColumn { Name="L-PWK Type", ColumnType=ObjectType.String, Description="2400, PWK-01; Attachment Report Type Code", Export=false},
            new ObjectColumn { Name="L-PWK Txm", ColumnType=ObjectType.String, Description="2400, PWK-02; Attachment Transmission Code", Export=false},
            new ObjectColumn { Name="L-PWK Ctrl No", ColumnType=ObjectType.String, Description="2400, PWK-06; Attachment Control Number", Export=false},
            new ObjectColumn { Name="Drug", ColumnType=ObjectType.String, Description="2410 LIN-03; National Drug Code"},
            new ObjectColumn { Name="Drug Price", ColumnType=ObjectType.Decimal, Description="2410 CPT-03; Drug Unit Price", Export=false},
            new ObjectColumn { Name="Drug Qty", ColumnType=ObjectType.Number, Description="2410 CPT-04; Drug Quantity", Export=false},
            new ObjectColumn { Name="Drug UoM", ColumnType=ObjectType.String, Description="2410 CPT-05; Drug Unit of Measurement", Export=false},
            new ObjectColumn { Name="Drug Prescription No", ColumnType=ObjectType.String, Description="2410 REF-02; Drug Prescription Number", Export=false},
            new ObjectColumn { Name="Line K3", ColumnType=ObjectType.String, Description="2400 K3; File Informatioin", Export=false},
            new ObjectColumn { Name="Line Note", ColumnType=ObjectType.String, Description="2400 NTE; Line Note", Export=false},
            new ObjectColumn { Name="L-HCP01", ColumnType=ObjectType.String, Description="2400, HCP-01; Pricing Methodology", Export=false},
            new ObjectColumn { Name="L-HCP02", ColumnType=ObjectType.String, Description="2400, HCP-02; Repriced Allowed Amount", Export=false},
            new ObjectColumn { Name="L-HCP03", ColumnType=ObjectType.String, Description="2400, HCP-03; Repriced Saving Amount", Export=false},
            new ObjectColumn { Name="L-HCP04", ColumnType=ObjectType.String, Description="2400, HCP-04; Repricing Organization ID", Export=false},
            new ObjectColumn { Name="L-HCP05", ColumnType=ObjectType.String, Description="2400, HCP-05; Repricing Per Diem or Flat Rate Amount", Export=false},
            new ObjectColumn { Name="L-HCP06", ColumnType=ObjectType.String, Description="2400, HCP-06; Repricing Approved DRG Code", Export=false},
            new ObjectColumn { Name="L-HCP07", ColumnType=ObjectType.String, Description="2400, HCP-07; Repricing Approved Amount", Export=false},
            new ObjectColumn { Name="L-HCP09", ColumnType=ObjectType.String, Description="2400, HCP-09; Product/Service ID Qualifier", Export=false},
            new ObjectColumn { Name="L-HCP10", ColumnType=ObjectType.String, Description="2400, HCP-10; Product/Service ID", Export=false},
            new ObjectColumn { Name="L-HCP11", ColumnType=ObjectType.String, Description="2400, HCP-11; Repricing Unit for Measurement", Export=false},
            new ObjectColumn { Name="L-HCP12", ColumnType=ObjectType.String, Description="2400, HCP-12; Repricing Approved Service Unit Count", Export=false},
            new ObjectColumn { Name="L-HCP13", ColumnType=ObjectType.String, Description="2400, HCP-13; Repricing Reject Reason Code", Export=false},
            new ObjectColumn { Name="L-HCP14", ColumnType=ObjectType.String, Description="2400, HCP-14; Repricing Policy Compliance Code", Export=false},
            new ObjectColumn { Name="L-HCP15", ColumnType=ObjectType.String, Description="2400, HCP-15; Repricing Exception Code", Export=false},
            new ObjectColumn { Name="L-1st Adjudicated Payer ID", ColumnType=ObjectType.String, Description="2430, SVD-01; 1st Line Adjudicated Other Payer ID", Export=false},
            new ObjectColumn { Name="L-1st Ajd Paid", ColumnType=ObjectType.Money, Description="2430, SVD-02; 1st Line Adjudicated Amount", Export=false},
            new ObjectColumn { Name="L-1st Ajd Procedure Code", ColumnType=ObjectType.String, Description="2430, SVD-03; 1st Line Adjudicated Procedure Code", Export=false},
            new ObjectColumn { Name="L-1st Ajd Modifiers", ColumnType=ObjectType.String, Description="2430, SVD-03; 1st Line Adjudicated Modifiers", Export=false},
            new ObjectColumn { Name="L-1st Ajd Units", ColumnType=ObjectType.String, Description="2430, SVD-05; 1st Line Adjudicated Unit Counts", Export=false},
            new ObjectColumn { Name="L-1st Ajd Bundle No", ColumnType=ObjectType.String, Description="2430, SVD-06; 1st Line Adjudicated Bundle Number", Export=false},
            new ObjectColumn { Name="L-1st Ajd Adjustments", ColumnType=ObjectType.String, Description="2430, CAS; 1st Line Adjudicated Adjustments", Export=false},
            new ObjectColumn { Name="L-1st Ajd Payment Date", ColumnType=ObjectType.Date, Description="2430, DTP; 1st Line Adjudicated Payment Date", Export=false},
            new ObjectColumn { Name="L-1st Ajd Patient Liability", ColumnType=ObjectType.Money, Description="2430, AMT; 1st Line Adjudicated Remaining Patient Liability", Export=false},
            new ObjectColumn { Name="L-2nd Adjudicated Payer ID", ColumnType=ObjectType.String, Description="2430, SVD-01; 2nd Line Adjudicated Other Payer ID", Export=false},
            new ObjectColumn { Name="L-2nd Ajd Paid", ColumnType=ObjectType.Money, Description="2430, SVD-02; 2nd Line Adjudicated Amount", Export=false},
            new ObjectColumn { Name="L-2nd Ajd Procedure Code", ColumnType=ObjectType.String, Description="2430, SVD-03; 2nd Line Adjudicated Procedure Code", Export=false},
            new ObjectColumn { Name="L-2nd Ajd Modifiers", ColumnType=ObjectType.String, Description="2430, SVD-03; 2nd Line Adjudicated Modifiers", Export=false},
            new ObjectColumn { Name="L-2nd Ajd Units", ColumnType=ObjectType.String, Description="2430, SVD-05; 2nd Line Adjudicated Unit Counts", Export=false},
            new ObjectColumn { Name="L-2nd Ajd Bundle No", ColumnType=ObjectType.String, Description="2430, SVD-06; 2nd Line Adjudicated Bundle Number", Export=false},
            new ObjectColumn { Name="L-2nd Ajd Adjustments", ColumnType=ObjectType.String, Description="2430, CAS; 2nd Line Adjudicated Adjustments", Export=false},
            new ObjectColumn { Name="L-2nd Ajd Payment Date", ColumnType=ObjectType.Date, Description="2430, DTP; 2nd Line Adjudicated Payment Date", Export=false},
            new ObjectColumn { Name="L-2nd Ajd Patient Liability", ColumnType=ObjectType.Money, Description="2430, AMT; 2nd Line Adjudicated Remaining Patient Liability", Export=false},
        };

        #endregion

        #region Public Functions

        /// <summary>
        /// Returns the static list itself, not a copy. A caller that edits it changes the column
        /// layout for every later export and can leave GetLineCount's cached count stale.
        /// </summary>
        public static List<ObjectColumn> AllColumns()
        {
            return ColumnDefs;
        }

        /// <summary>
        /// Builds one table from all parsed 837 files. DuplicateRow is handed down to PatientRows,
        /// where it is used for the patient-to-claim join.
        /// </summary>
        internal override OtTable Export(List<C837> c837s, bool DuplicateRow)
        {
            // The table is built from the same list the builders fill against, so cell positions
            // in each row line up with the column positions.
            OtTable data = new OtTable(AllColumns());

            // Group numbers count patients across the whole export, not per file. For example,
            // with two files each holding one patient that yields three rows, the rows are tagged
            // 0,0,0 and then 1,1,1.
            int group = 0;
            // Traversal follows the nesting of the 837: file, billing provider, subscriber,
            // patient. Rows are added to the table in that order.
            foreach (C837 c837 in c837s)
            {
                foreach(BillingProvider bp in c837.BillingProviders)
                {
                    foreach(Subscriber sub in bp.Subscribers)
                    {
                        foreach(Patient pat in sub.Patients)
                        {
                            // The billing provider and subscriber are passed along with the
                            // patient so their cells can be written onto the same rows.
                            List<ObjectRow> rows = PatientRows(bp, sub, pat, DuplicateRow);
                            // Every row produced for the same patient, whichever claim or service
                            // line it came from, shares one group number.
                            foreach(ObjectRow row in rows) { row.Group = group; }
                            data.Rows.AddRange(rows);
                            // Incremented once per patient, however many rows came back.
                            group++;
                        }
                    }
                }
            }

            return data;
        }

        #endregion

        #region Data Function

        /// <summary>
        /// Builds the 42 patient-level cells for one patient, then joins the rows from each of the
        /// patient's claims beneath them. The null-conditional accesses turn a missing person,
        /// name, address or payer into a null cell instead of skipping the Add, which keeps every
        /// later cell in its column.
        /// </summary>
        List<ObjectRow> PatientRows(BillingProvider bp, Subscriber sub, Patient pat, bool DuplicateRow)
        {
            // This row holds only the patient, insured, other-insured and billing-provider cells;
            // claim and service-line cells arrive through the join at the end.
            ObjectRow row = new ObjectRow();

            // The combined values come from Patient's ToString with the "N", "DOB" and "A" format
            // codes. The separate name and address parts follow, filling the matching Export=false
            // columns.
            row.Add(pat.ToString("N"));
            row.Add(pat.Person?.Name?.Last);
            row.Add(pat.Person?.Name?.First);
            row.Add(pat.Person?.Name?.Middle);
            row.Add(pat.Person?.Name?.Suffix);
            row.Add(pat.ToString("DOB"));
            row.Add(pat.Person?.Gender);
            row.Add(pat.ToString("A"));
            row.Add(pat.Person?.Address?.Address);
            row.Add(pat.Person?.Address?.Address2);
            row.Add(pat.Person?.Address?.City);
            row.Add(pat.Person?.Address?.State);
            row.Add(pat.Person?.Address?.Zip);
            // The relationship code closes the 14-cell patient block, matching the "Relation"
            // column.
            row.Add(pat.RelationshipCode);

            // Insured block: 17 cells from here through the payer ID, in ColumnDefs order.
            row.Add(sub.ToString("N"));
            row.Add(sub.Person?.Name?.Last);
            row.Add(sub.Person?.Name?.First);
            row.Add(sub.Person?.Name?.Middle);
            row.Add(sub.Person?.Name?.Suffix);
            // The insured ID is read from the identification code attached to the subscriber's
            // name.
            row.Add(sub.Person?.Name?.IdCode?.Code);
            row.Add(sub.GroupPolicyNumber);
            // The insured birth date is added as the raw Person.DOB value, while the patient's
            // goes through ToString("DOB"). Both land in Date columns.
            row.Add(sub.Person?.DOB);
            row.Add(sub.Person?.Gender);
            row.Add(sub.ToString("A"));
            row.Add(sub.Person?.Address?.Address);
            row.Add(sub.Person?.Address?.Address2);
            row.Add(sub.Person?.Address?.City);
            row.Add(sub.Person?.Address?.State);
            row.Add(sub.Person?.Address?.Zip);
            // A subscriber without a payer yields null for both the payer name and payer ID cells.
            row.Add(sub.Payer?.ToString("N"));
            row.Add(sub.Payer?.Name?.IdCode?.ToString());

            // Other-insured name, policy and plan are read from the patient, not the subscriber,
            // and fill the three "Other ..." columns.
            row.Add(pat.OtherInsuredName);
            row.Add(pat.Policy);
            row.Add(pat.Plan);

            // Billing-provider block: 8 cells. The name and NPI come first, then the combined
            // address and its five parts.
            row.Cells.Add(bp.Provider?.ToString("N"));
            row.Cells.Add(bp.Provider?.NPI);
            // The address's ToString supplies the combined value for the "Billing Provider
            // Address" column.
            row.Add(bp.Provider?.Address?.ToString());
            row.Add(bp.Provider?.Address?.Address);
            row.Add(bp.Provider?.Address?.Address2);
            row.Add(bp.Provider?.Address?.City);
            row.Add(bp.Provider?.Address?.State);
            row.Add(bp.Provider?.Address?.Zip);

            // Rows from all of the patient's claims are gathered into one list, so the patient
            // cells are joined once against every claim row.
            List<ObjectRow> claimRows = new List<ObjectRow>();
            foreach (Claim claim in pat.Claims)
                claimRows.AddRange(Claim(claim, DuplicateRow));

            // The caller's DuplicateRow flag is used for this patient-to-claim join, whereas the
            // claim-to-service-line join in Claim always passes true.
            return row.AppendChildRows(claimRows, DuplicateRow);
        }

        /// <summary>
        /// Builds the 89 claim-level cells for one 2300 loop and returns one row per service line
        /// with those cells in front. Fields shared by all claims are read from claim, while
        /// professional-only fields (onset, accident and disability dates, purchased service) are
        /// read through the ClaimP cast.
        /// </summary>
        List<ObjectRow> Claim(Claim claim, bool DuplicateRow)
        {
            ClaimP p = claim as ClaimP;
            // Any other claim type throws and stops the whole export, instead of producing a row
            // without the professional-only cells.
            if (p == null) { throw new Exception("Claim loop 2300 is not ClaimP."); }

            // trow holds only claim cells; PatientRows adds the patient cells in front of it
            // later.
            ObjectRow trow = new ObjectRow();

            // Nine claim header cells, in the order of the Control No through ROI columns.
            trow.Add(claim.PatientControlNo);
            trow.Add(claim.TotalCharge);
            trow.Add(claim.TypeOfBill);
            trow.Add(claim.FacilityCode);
            trow.Add(claim.ClaimFrequency);
            trow.Add(claim.ProviderSignature);
            trow.Add(claim.ProviderAcceptAssigment);
            trow.Add(claim.BenefitAssignment);
            trow.Add(claim.ROI);

            // The rendering provider name and NPI come back through out parameters and fill the
            // two adjacent columns.
            claim.GetRenderingProviderInfo(out string provider, out string npi);
            trow.Add(provider);
            trow.Add(npi);

            // Professional-only dates, which must stay in the order Ill Onset, Initial Treatment,
            // Accident, First Contact, Not Work Start, Not Work End. Admission and discharge dates
            // follow from the base claim.
            trow.Add(p.SymptomOnsetDate);
            trow.Add(p.InitialTreatmentDate);
            trow.Add(p.AccidentDate);
            trow.Add(p.CasualtyFirstContactDate);
            trow.Add(p.DisabledFromDate);
            trow.Add(p.DisabledToDate);
            trow.Add(claim.AdmissionDateTime);
            trow.Add(claim.DischargedDateTime);

            // The flag is written as "Y" or "N", so this cell is never null, unlike most others.
            trow.Add(p.HasOutsideCharge ? "Y" : "N");
            // The purchased service amount fills "Lab Charge" whether the flag is Y or N.
            trow.Add(p.PurchasedServiceAmt);

            // Each PWK data element gets its own cell, joined across all of the claim's PWK
            // segments. Elements 1, 2 and 6 line up with the Type, Txm and Ctrl No columns, so the
            // nth entry in each of the three cells refers to the same segment.
            trow.Add(PWKCodes(claim.PWKs, nDE: 1));
            trow.Add(PWKCodes(claim.PWKs, nDE: 2));
            trow.Add(PWKCodes(claim.PWKs, nDE: 6));

            // Claim references, in the order Payer Ctrl No, Autho Code, Referral, MRN, CH Claim
            // ID. The last one is filled from VANTraceNo.
            trow.Add(claim.PayerClaimControlNo);
            trow.Add(claim.PriorAuthoNo);
            trow.Add(claim.ReferralNo);
            trow.Add(claim.MedicalRecordNo);
            trow.Add(claim.VANTraceNo);
            trow.Add(claim.K3FileInfo);
            // All of the claim's notes go into a single string cell.
            trow.Add(claim.Notes.ToString());

            // Diagnosis codes always fill exactly 12 cells, ICD A to L. With 3 codes, A to C get
            // values and D to L are null; with 14 codes, the last two are dropped.
            List<string> codes = claim.GetPrincipalAndAddlDiagnosticCode();
            for(int i=0; i<12; i++)
            {
                if (i < codes.Count)
                    trow.Add(codes[i]);
                else
                    trow.Add(null);
            }

            //2300 HCP
            trow.Add(claim.HCP.HCP01);
            // Claim-level pricing takes ten cells in all, HCP01 to HCP07 and HCP13 to HCP15,
            // matching the ten HCP columns. Elements 08 to 12 have no column at claim level.
            trow.Add(claim.HCP.HCP02);
            trow.Add(claim.HCP.HCP03);
            trow.Add(claim.HCP.HCP04);
            trow.Add(claim.HCP.HCP05);
            trow.Add(claim.HCP.HCP06);
            trow.Add(claim.HCP.HCP07);
            trow.Add(claim.HCP.HCP13);
            trow.Add(claim.HCP.HCP14);
            trow.Add(claim.HCP.HCP15);

            //2330A Other Subscriber Name and Adjudication Info
            //Up to two other insurances
            trow.AddRow(OtherSubscriber2300(claim, 1));
            // Each AddRow appends the cells returned for one other subscriber, and ColumnDefs
            // reserve 18 columns for each. For the service-line cells to land under "Line #", each
            // call has to contribute exactly 18 cells, including when the claim has no such
            // subscriber.
            trow.AddRow(OtherSubscriber2300(claim, 2));

            // Service-line rows are built first and then joined under the finished claim cells.
            List<ObjectRow> svlinerows = ServiceLines(claim.ServiceLines, DuplicateRow);

            // Joined with true, so the claim cells appear on every service-line row.
            return trow.AppendChildRows(svlinerows, true);
        }

        /// <summary>
        /// Returns one row per 2400 loop holding the 58 service-line cells. When the claim has no
        /// lines, it returns a single row of nulls, so the claim still produces a row.
        /// </summary>
        List<ObjectRow> ServiceLines(List<ServiceLine> sls, bool DuplicateRow)
        {
            List<ObjectRow> rows = new List<ObjectRow>();

            // A null list and an empty list are handled alike.
            if (sls == null || sls.Count == 0)
            {
                // The placeholder row is exactly as wide as the service-line block, so a claim
                // without lines still yields a full-width row: with 58 service-line columns it
                // holds 58 nulls.
                ObjectRow row = new ObjectRow();

                int nLineCount = GetLineCount();
                for(int i=0; i<nLineCount; i++)
                    row.Add(null);

                rows.Add(row);
                return rows;
            }

            foreach (ServiceLine line in sls)
            {
                ServiceLineP p = line as ServiceLineP;
                // As in Claim, a line of any other type aborts the export.
                if (p == null) { throw new Exception("Service line loop 2400 is not ServiceLineP."); }

                // slrow holds only this line's cells; Claim puts the claim cells in front of it.
                ObjectRow slrow = new ObjectRow();

                // First 19 service-line cells, from "Line #" through the PWK codes, in ColumnDefs
                // order.
                slrow.Add(line.LineNumber);
                slrow.Add(line.ServiceDate);
                slrow.Add(line.ServiceEndDate);
                slrow.Add(line.PlaceOfService);
                slrow.Add(line.EMG);
                // The "c" and "m" formats of the procedure code fill the code column and the
                // modifiers column. A line without a procedure code gets null in both.
                slrow.Add(line.ProcedureCode?.ToString("c"));
                slrow.Add(line.ProcedureCode?.ToString("m"));
                slrow.Add(line.Charged);
                slrow.Add(line.Quantity);
                // The combined pointer string comes first, then each of the four pointers as its
                // own Int cell.
                slrow.Add(line.DiagCodePointers());
                slrow.Add(line.DiagCodePointer1);
                slrow.Add(line.DiagCodePointer2);
                slrow.Add(line.DiagCodePointer3);
                slrow.Add(line.DiagCodePointer4);
                slrow.Add(p.FamilyPlan);
                // Only the rendering provider's NPI is exported per line; it is null when the line
                // has none.
                slrow.Add(p.RenderingProvider?.NPI);
                slrow.Add(PWKCodes(line.PWKs, nDE: 1));
                slrow.Add(PWKCodes(line.PWKs, nDE: 2));
                slrow.Add(PWKCodes(line.PWKs, nDE: 6));
                // The drug helper writes its 2410 cells straight into slrow. ColumnDefs place five
                // drug columns here, from Drug to Drug Prescription No, so it has to add that
                // many.
                Drug2410.GetData(slrow, p);
                slrow.Add(p.K3FileInfo);
                slrow.Add(line.Notes.ToString());

                //2400 Pricing
                slrow.Add(line.HCP.HCP01);
                // Line-level pricing takes 14 cells, HCP01 to HCP07 and HCP09 to HCP15; HCP08 has
                // no column.
                slrow.Add(line.HCP.HCP02);
                slrow.Add(line.HCP.HCP03);
                slrow.Add(line.HCP.HCP04);
                slrow.Add(line.HCP.HCP05);
                slrow.Add(line.HCP.HCP06);
                slrow.Add(line.HCP.HCP07);
                slrow.Add(line.HCP.HCP09);
                slrow.Add(line.HCP.HCP10);
                slrow.Add(line.HCP.HCP11);
                slrow.Add(line.HCP.HCP12);
                slrow.Add(line.HCP.HCP13);
                slrow.Add(line.HCP.HCP14);
                slrow.Add(line.HCP.HCP15);

                //2430 Adjudication Information
                // Two finalized payers
                slrow.AddRow(LineAdjudicationInfo2430(line, 1));
                // Two adjudication blocks of nine columns each close the row. As with the
                // other-subscriber blocks, each call has to supply all nine cells for the row to
                // reach the last column.
                slrow.AddRow(LineAdjudicationInfo2430(line, 2));

                // Each line becomes its own row, so a claim with three lines yields three rows
                // after the join.
                rows.Add(slrow);
            }

            return rows;
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Cached size of the service-line block, where -1 means not yet computed. It is static, so
        /// it is computed once and shared by every instance, and it is only correct while
        /// ColumnDefs keeps its layout.
        /// </summary>
        static int nSvcLineCount = -1;
        /// <summary>
        /// Counts the columns from "Line #" to the end of ColumnDefs. With "Line #" at index 131 of
        /// 189 columns, the result is 189 - 131 = 58.
        /// </summary>
        int GetLineCount()
        {
            if(nSvcLineCount < 0)
            {
                int nIndex = 0;
                // Linear scan by column name, so renaming "Line #" in ColumnDefs breaks this
                // lookup.
                for(int i=0; i<ColumnDefs.Count; i++)
                {
                    if(ColumnDefs[i].Name == "Line #")
                    {
                        nIndex = i;
                        break;
                    }
                }

                // Index 0 doubles as "not found", so a schema without "Line #" throws here. So
                // would one with "Line #" as its first column.
                if (nIndex == 0)
                    throw new Exception("Could not get Service Line Column Count.");

                // Every column from "Line #" onward is counted, so any column appended after it is
                // treated as a service-line column and padded with null.
                nSvcLineCount = ColumnDefs.Count - nIndex;
            }

            return nSvcLineCount;
        }

        /// <summary>
        /// Joins one data element from each PWK segment into a comma-separated string, or returns
        /// null for an empty list. Concatenating a null string yields an empty string, so a segment
        /// whose value is null still takes a slot: values "X", null, "Z" give "X, , Z". This keeps
        /// positions aligned with the other PWK columns.
        /// </summary>
        string PWKCodes(List<PWK> PWKs, int nDE)
        {
            // Starts as null so that an empty list returns null rather than an empty string.
            string output = null;

            foreach(PWK p in PWKs)
            {
                // The separator goes before every value except the first. The check is against
                // null, not empty, so an empty first value is still followed by a separator.
                if (output != null)
                    output += ", ";

                // Only data elements 1, 2 and 6 are mapped, which are the three positions both
                // callers request.
                switch (nDE)
                {
                    case 1: output += p.ReportTypeCode; break;
                    case 2: output += p.ReportTransmissionCode; break;
                    case 6: output += p.ID; break;
                }
            }

            return output;
        }

        #endregion
    }
}
