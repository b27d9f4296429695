namespace Calvirix.Edi.GenLib;

/// <summary>
/// Code values written into segment elements. The values are fixed by the claim format, so changing
/// one changes the output files.
/// </summary>
public static class EdiConstant
{
    // Transaction purpose codes:
    //
    //TEST = "T" production = "P"
    //
    public const string EDI_PRODUTION = "P";
    public const string EDI_TEST = "T";

    // BHT03
    //
    // Codes that would indicate the beginning of a hierarchical structure.
    //
    public const string BHT_HL_STRUCTURE_CODE = "0019";

    // BHT02
    //
    // Codes showing whether this transmission is original or a re-issue (old method: 04)
    //
    public const string TRANSACTION_SET_PURPOSE_ORIGINAL = "00";
    public const string TRANSACTION_SET_PURPOSE_REISSUE = "18";

    // BHT06
    // Transaction type codes:
    //
    public const string TRANSACTION_SET_TYPE_CHARGEABLE = "CH";
    public const string TRANSACTION_SET_TYPE_SUBROGATION = "31";
    public const string TRANSACTION_SET_TYPE_REPORTING = "RP";

    public const string CONTACT_FUNCTION_CODE_INFORMATION = "IC";
    public const string COMMUNICATION_QUALIFIER_PHONE = "TE";
    public const string COMMUNICATION_QUALIFIER_FAX = "FX";
    public const string COMMUNICATION_QUALIFIER_EMAIL = "EM";

    //HL01:  Role Codes for Hierachial Level (HL)
    //
    public const string HL_CODE_BILLING_PROVIDER = "20";
    public const string HL_CODE_SUBSCRIBER = "22";
    public const string HL_CODE_PATIENT = "23";

    //NM101:  Identifier Codes Used In Name (NM1) Segment 
    //
    public const string NM1_ID_SUBMITTER = "41";
    public const string NM1_ID_RECEIVER = "40";
    public const string NM1_ID_BILLING_PROVIDER = "85";
    public const string NM1_ID_RENDERING_PROVIDER = "82";
    public const string NM1_ID_PICKUP_LOCATION = "PW";
    public const string NM1_ID_DROPOFF_LOCATION = "45";
    public const string NM1_ID_SUBSCRIBER = "IL";
    public const string NM1_ID_PAYER = "PR";

    //NM102:  Identifier Types Used In Name (NM1) Segment 
    //
    public const string NM1_TYPE_ENTITY_PERSON = "1";
    public const string NM1_TYPE_ENTITY_NON_PERSON = "2";

    //NM108:  Identification Qualifier
    //
    public const string ID_QUALIFIER_MEMBER_ID = "MI";
    public const string ID_QUALIFIER_NPI = "XX";
    public const string ID_QUALIFIER_ETIN = "46";
    public const string ID_PAYER_ID = "PI";
    public const string ID_QUALIFIER_CMS = "XV";    //Centers for Medicare and Medicaid Services Plan ID

    //SBR02:  Payer responsibility code
    //
    public const string SBR_PAYER_RESPONSIBILITY_PRIMARY = "P";
    public const string SBR_PAYER_RESPONSIBILITY_SECONDARY = "S";
    public const string SBR_PAYER_RESPONSIBILITY_TERTIARY = "T";

    //SBR03:  Subscriber (REF.2) to patient (PAT.3) relationship code
    //
    public const string SBR_RELATIONSHIP_SELF = "18";

    //SBR09:  Primary Payer Filing Code for Government programs
    //
    public const string SBR_FILING_MEDICARE_PART_A = "MA";
    public const string SBR_FILING_MEDICARE_PART_B = "MB";
    public const string SBR_FILING_MEDICAID = "MC";

    //HI01-01:  Qualifiers for Principle/Other Diagnosis Codes
    //
    public const string HI_HEALTHCARE_PRINCIPAL_DIAGNOSTIC_CODE = "ABK";
    /// <summary>
    /// The principal diagnosis qualifier is used only for the first HI element; every other one
    /// gets this value.
    /// </summary>
    public const string HI_HEALTHCARE_OTHER_DIAGNOSTIC_CODE = "ABF";

    //HI01-01:  Condition Information (BG) - ICD Code Qualifier
    //
    public const string HI_CONDITION_CODE = "BG";

    //REF01:  Reference Identification Qualifiers
    //
    public const string REF_QUALIFIER_EIN = "EI";
    public const string REF_QUALIFIER_SSN = "SY";
    public const string REF_QUALIFIER_STATE_LICENSE = "OB";
    public const string REF_QUALIFIER_UPIN = "1G";

    //Y4 - Property and Casualty Claim Number
    //
    public const string REF_QUALIFIER_AGENCY_CLAIM_NUMBER = "Y4";

    //PRV01: Provider Reference code
    //
    public const string PRV_PROVIDER_CODE = "PE";
    public const string PRV_PROVIDER_TAXONOMY = "PXC";

    //DTP02:  Date and Time Period Format Qualifier
    //
    public const string DATE_FORMAT_YYYYMMDD = "D8";
    /// <summary>
    /// With RD8, the date value must be two dates joined by a hyphen.
    /// </summary>
    public const string DATE_FORMAT_RANGE = "RD8";

    //DTP01 - Date or Time or Period Quialifier
    //
    public const string DATE_TIME_QUALIFIER_SERVICE = "472";
    /// <summary>
    /// This is the only DTP qualifier the claim-level DTP builder accepts.
    /// </summary>
    public const string DATE_TIME_QUALIFIER_ACCIDENT = "439";

    //ABF = Healthcare Diagnosis Code - (Other Diagnosis)
    //
    public const string HEALTHCARE_CODE_OTHERS = "ABF";
    public const string HEALTHCARE_CODE_OTHERS_ICD9 = "BF";

    //SV101-01:
    //
    public const string PROCEDURE_ID_HCPCS = "HC";

    //ABK = Health Care Diagnosis Code (Principal)
    //
    public const string HEALTHCARE_CODE_PRIMARY = "ABK";
    public const string HEALTHCARE_CODE_PRIMARY_ICD9 = "BK";

    //SV103
    //
    public const string MEASUREMENT_UNIT_POUND = "01";
    public const string MEASUREMENT_UNIT_CODE = "UN";
    public const string MEASUREMENT_MINUTE_CODE = "MU";

    //CLM05-03
    // 
    public const string CLAIM_FREQUENCY_CODE_ZERO_CLAIM = "0";
    public const string CLAIM_FREQUENCY_CODE_ADMIT_TO_DISCHARGE = "1";

    //CLM05-02:  Facility Code Qualifier
    //
    public const string FACILITY_CODE_QUALIFIER_PLACE_OF_SERVICE = "B";

    //CLM06: Provider Assign indicator
    //
    public const string PROVIDER_ASSIGNMENT_ASSIGNED = "A";
    public const string PROVIDER_ASSIGNMENT_ON_LAB_ONLY = "B";
    public const string PROVIDER_ASSIGNMENT_NOT_ASSIGNED = "C";

    //CLM11-01: 
    // 
    public const string RELATED_CAUSE_CODE_AUTO_ACCIDENT = "AA";
    public const string RELATED_CAUSE_CODE_EMPLOYMENT = "EM";
    public const string RELATED_CAUSE_CODE_OTHER_ACCIDENT = "OA";

    //CLM09: Release of information code 
    //
    public const string RESPONSE_YES = "Y";
    public const string RESPONSE_NO = "N";
}
