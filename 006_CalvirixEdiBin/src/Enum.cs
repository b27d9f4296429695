/*
 * Defines the shared enumerations for structure nodes, usage and requirement levels, data types,
 * supported transaction standards and acknowledgement error codes. Members with explicit numbers
 * keep those numbers, while HIPAA_STD numbers its members implicitly.
 */
using System;

namespace Calvirix.Edi.Bin
{
    public enum SDNode
    {
        Unknown = 0,
        /// <summary>
        /// No member of SDNode has the value 1.
        /// </summary>
        System = 2,
        Segment = 3
    }

    public enum SDNodeSystem
    {
        Unknown = 0,
        LS = 1,
        HLS = 2,
        ELS = 3,
        ESS = 4
    }

    public enum Usage
    {
        Unknown = 0,
        Required = 1,
        IsOptional = 2,
        Relational = 3,
        NotUsed = 4
    }

    public enum UserRequirementKind
    {
        NotUsed = 0,
        Recommended = 1,
        NotRecommended = 2,
        Dependent = 3,
        MustUse = 4,
        Default = 5
    }

    public enum EdiDataType
    {
        Unknown = 0,
        Numeric = 1,
        Decimal = 2,
        ID = 3,
        String = 4,
        Date = 5,
        Time = 6,
        Binary = 7,
        /// <summary>
        /// CompositeDE sits at 10, apart from the simple types 1 to 7.
        /// </summary>
        CompositeDE = 10
    }
    public enum DataElementKind
    {
        Unknown = 0,
        Regular = 1,
        Composite = 2,
        SubDataElement = 3
    }

    public enum HIPAA_STD
    {
        Unknown = 0,
        /// <summary>
        /// Members after Unknown take 1, 2, 3 and so on in order, so inserting or reordering one
        /// member renumbers every later member.
        /// </summary>
        X4010_270,
        X4010_271,
        X4010_276,
        X4010_277,
        X4010_278,
        X4010_820,
        X4010_834,
        X4010_835,
        X4010_837P,
        X4010_837I,
        X4010_837D,
        X5010_270,
        X5010_271,
        X5010_276,
        X5010_277,
        X5010_278,
        X5010_820,
        X5010_834,
        X5010_835,
        X5010_837P,
        X5010_837I,
        X5010_837D,
        X5010_277CA,
        X5010_277STN,
        FA_997,
        FA_999,
        IAIABC_837
    };


    /// <summary>
    /// The names AK304Code, AK403Code, AK501Code, AK502Code, AK901Code and AK905Code match the code
    /// tables that Mappings assigns to the AK3, AK4, AK5 and AK9 elements.
    /// </summary>
    public enum AK304Code
    {
        UnrecognizedSegmentID = 1,
        UnexpectedSegment = 2,
        MandatorySegmentMissing = 3,
        LoopOccursMaxTimes = 4,
        SegmentExceedsMaxUse = 5,
        SegmentNotInDefinedTransactionSet = 6,
        SegmentNotInProperSequence = 7,
        SegmentHasDataElementError = 8,
        TrailingSeparatorsEncountered = 511,
        NoError = 9999
    }
    public enum AK403Code
    {
        MandatoryDataElementMissing = 1,
        ConditionalRequiredDataElementMissing = 2,
        TooManyDataElement = 3,
        DataElementIsTooShort = 4,
        DataElementIsTooLong = 5,
        InvalidCharacterInDataElement = 6,
        InvalidCodeValue = 7,
        InvalidDate = 8,
        InvalidTime = 9,
        ExclusionConditionViolation = 10,
        ParserInternalError = 99
    }

    public enum AK501Code
    {
        Accepted = 0,
        AcceptedButErrorsWereNoted = 1,
        RejectedMessageAuthenticationCodeFailed = 2,
        PartiallyAccepted = 3,
        Rejected = 4,
        RejectedAssuranceFailedValidityTests = 5,
        RejectedContentAfterDecryptionCouldNotBeAnalyzed = 6
    }
    public enum AK502Code
    {
        TransactionSetNotSupported = 1,
        TransactionSetTrailerMissing = 2,
        TransactionSetControlNumberInHeaderAndTrailerDoNotMatch = 3,
        NumberOfIncludedSegmentsDoesNotMatchActualCount = 4,
        OneOrMoreSegmentsInError = 5,
        MissingOrInvalidTransactionSetIdentifier = 6,
        MissingOrInvalidTransactionSetControlNumber = 7
    }
    /// <summary>
    /// AK901Code carries the same names and values, 0 to 6, as AK501Code.
    /// </summary>
    public enum AK901Code
    {
        Accepted = 0,
        AcceptedButErrorsWereNoted = 1,
        RejectedMessageAuthenticationCodeFailed = 2,
        PartiallyAccepted = 3,
        Rejected = 4,
        RejectedAssuranceFailedValidityTests = 5,
        RejectedContentAfterDecryptionCouldNotBeAnalyzed = 6
    }
    public enum AK905Code
    {
        FunctionalGroupNotSupported = 1,
        FunctionalGroupVersionNotSupported = 2,
        FunctionalGroupTrailerMissing = 3,
        FunctionalGroupControlNumberInHeaderAndTrailerDoNotMatch = 4,
        NumberOfIncludedTransactionSetsDoesNotMatchActualCount = 5,
        GroupControlNumberViolatesSyntax = 6
    }

}
