/*
 * Text keys for the delimiter settings and the ISA, GS, ST and BHT header values, plus the word
 * that marks a default entry.
 */
namespace Calvirix.Apps.HipaaGen.Data.MSExcel
{
    class ExConst
    {
        /// <summary>
        /// This is the same word ExProvider stores as the code of a provider row that has no code.
        /// </summary>
        public const string DV = "default";

        /// <summary>
        /// Keys for the separators between segments, between data elements, between composite parts
        /// and between repeated values.
        /// </summary>
        public const string SegmentDelimiter = "segment separator";
        public const string DEDelimiter = "data element separator";
        public const string CompositeDelimiter = "composite separator";
        public const string RepeatDelimiter = "repeat separator";

        /// <summary>
        /// Interchange header keys. Each qualifier key pairs with the value key that follows it.
        /// </summary>
        public const string IsaAuthoQ = "isa autho qualifier";
        public const string IsaAutho = "isa autho";
        public const string IsaSecurityQ = "isa security qualifier";
        public const string IsaSecurity = "isa security";
        public const string IsaSenderQ = "isa sender qualifier";
        public const string IsaSender = "isa sender id";
        public const string IsaReceiverQ = "isa receiver qualifier";
        public const string IsaReceiver = "isa receiver id";
        public const string IsaVersion = "isa version";
        public const string IsaControlNo = "isa control no";
        public const string IsaAck = "isa ack";
        public const string IsaUsage = "isa usage";

        /// <summary>
        /// Functional group header keys for the function, the two application ids, the control
        /// number, the agency and the version.
        /// </summary>
        public const string GsFunctionID = "GS Function ID";
        public const string GsSenderAppID = "gs sender app id";
        public const string GsReceiverAppID = "gs receiver app id";
        
        public const string GsControlNo = "gs control no";
        public const string GsAgency = "gs agency";
        public const string GsVersion = "gs version";

        public const string StTxnID = "st txn id";
        public const string StControlNo = "st control no";
        public const string StTxnReference = "st txn reference";


        /// <summary>
        /// Keys for the three BHT values: batch number, purpose and type.
        /// </summary>
        public const string BhtBatchNo = "bht batch no";
        public const string BhtPurpose = "bht purpose";
        public const string BhtType = "bht type";
    }
}
