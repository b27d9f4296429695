/*
 * Defines the code sets the parser works with: acknowledgment error and response codes for
 * transaction sets and functional groups, a parser result code, the supported standard and version
 * identifiers, and a date format choice. The types hold only named integer constants, with no
 * state or logic.
 */
namespace Calvirix.Edi.Parser
{
	/// <summary>
	/// Transaction Set Syntax Error Code
	/// </summary>
	public enum AK304Code
	{
		/// <summary>
		/// Every value is given explicitly, so each member's integer stays fixed even if members
		/// are reordered or inserted.
		/// </summary>
		UnrecognizedSegmentID = 1,
		UnexpectedSegment = 2,
		MandatorySegmentMissing = 3,
		LoopOccursMaxTimes = 4,
		SegmentExceedsMaxUse = 5,
		SegmentNotInDefinedTransactionSet = 6,
		SegmentNotInProperSequence = 7,
		SegmentHasDataElementError = 8,
		// 10-510 are reserved.
		TrailingSeparatorsEncountered = 511,

		/// <summary>
		/// NoError sits well above every other member. Because it is not 0, a default-initialized
		/// AK304Code holds 0, which matches none of the names here.
		/// </summary>
		NoError = 9999
	}

	/// <summary>
	/// Data Element Syntax Error
	/// </summary>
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

		// 11-98 are reserved.

		ParserInternalError = 99
	}

	/// <summary>
	/// Transaction Set Response Codes
	/// </summary>
	public enum AK501Code
	{
		/// <summary>
		/// Accepted is 0, so a default-initialized AK501Code field reads as Accepted.
		/// </summary>
		Accepted = 0,
		AcceptedButErrorsWereNoted = 1,
		RejectedMessageAuthenticationCodeFailed = 2,
		PartiallyAccepted = 3,
		Rejected = 4,
		RejectedAssuranceFailedValidityTests = 5,
		RejectedContentAfterDecryptionCouldNotBeAnalyzed = 6
	}

	/// <summary>
	/// No member has the value 0, so a default-initialized field of this type holds a value that
	/// matches none of the names below.
	/// </summary>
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
	/// Functional Group Acknowledge Response Codes
	/// </summary>
	public enum AK901Code
	{
		/// <summary>
		/// These are the same names at the same values as AK501Code, so Accepted is also the
		/// default here.
		/// </summary>
		Accepted = 0,
		AcceptedButErrorsWereNoted = 1,
		RejectedMessageAuthenticationCodeFailed = 2,
		PartiallyAccepted = 3,
		Rejected = 4,
		RejectedAssuranceFailedValidityTests = 5,
		RejectedContentAfterDecryptionCouldNotBeAnalyzed = 6
	}

	/// <summary>
	/// As with AK502Code, there is no zero member, so the default value matches no name.
	/// </summary>
	public enum AK905Code
	{
		FunctionalGroupNotSupported = 1,
		FunctionalGroupVersionNotSupported = 2,
		FunctionalGroupTrailerMissing = 3,
		FunctionalGroupControlNumberInHeaderAndTrailerDoNotMatch = 4,
		NumberOfIncludedTransactionSetsDoesNotMatchActualCount = 5,
		GroupControlNumberViolatesSyntax = 6
	}

	public enum ParserErrorCode
	{
		/// <summary>
		/// Success is 0, so a default-initialized ParserErrorCode reads as Success.
		/// </summary>
		Success = 0,
		ErrorInEnvelop = 1,
		ErrorInTransactionSet = 2
	}

	public enum HIPAA_STD
	{
		/// <summary>
		/// Unknown is 0 and so is the default. The 4010 variants take 1 to 11, the 5010 variants
		/// take 12 to 23, and the acknowledgment and IAIABC entries follow.
		/// </summary>
		Unknown = 0,
		X4010_270 = 1,
		X4010_271 = 2,
		X4010_276 = 3,
		X4010_277 = 4,
		X4010_278 = 5,
		X4010_820 = 6,
		X4010_834 = 7,
		X4010_835 = 8,
		X4010_837P = 9,
		X4010_837I = 10,
		X4010_837D = 11,
		X5010_270 = 12,
		X5010_271 = 13,
		X5010_276 = 14,
		X5010_277 = 15,
		X5010_278 = 16,
		X5010_820 = 17,
		X5010_834 = 18,
		X5010_835 = 19,
		X5010_837P = 20,
		X5010_837I = 21,
		X5010_837D = 22,
		X5010_277CA = 23,
		FA_997 = 24,
		FA_999 = 25,
		IAIABC_837 = 26
	}

	public enum MyDateFormat
	{
		EDI // CCYYMMDD
		, Normal // mm/dd/yyyy
	}
}
