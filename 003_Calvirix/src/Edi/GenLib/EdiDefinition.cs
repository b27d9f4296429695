namespace Calvirix.Edi.GenLib
{
  /// <summary>
  /// EDI data definitions and delimiters.
  /// </summary>
  internal class EdiDefinition
  {
    /// <summary>
    /// 837P (Professional) Transaction ID code.
    /// See ASC X12 standards: Health Care Claim: Professional, version 005010 , page 403
    /// </summary>
    public const string TransactionIDCode837P = "837";
    
    /// <summary>
    /// 837I (Institutional) Transaction ID code.
    /// See ASC X12 standards: Health Care Claim: Institutional, version 005010 , page 402
    /// </summary>
    public const string TransactionIDCode837I = "837";
    
    /// <summary>
    /// 837P (Professional) Implementation guide: version 5010 A1
    /// </summary>
    public const string ImplementationRelease837P = "005010X222A1";
    
    /// <summary>
    /// 837I (Institutional) Implementation guide: version 5010 A2
    /// </summary>
    public const string ImplementationRelease837I = "005010X223A2";

    /// <summary>
    /// Backing field for singlton instance.
    /// </summary>
    private static EdiDefinition instance;

    /// <summary>
    /// EDI delimiter at segment level.
    /// </summary>
    public char SegmentDelimiter { get; set; }

    /// <summary>
    /// EDI delimiter at Data Element level.
    /// </summary>
    public char DataElementDelimiter  { get; set; }

    /// <summary>
    /// EDI delimiter at composite Data Element level.
    /// </summary>
    public char CompositeDataElementDelimiter { get; set; }

    /// <summary>
    /// Control Nuber provides a means for the originator to identify uniquely an interchange.
    /// </summary>
    public int ControlNumber { get; set; }

    /// <summary>
    /// Singlton accessor
    /// </summary>
    public static EdiDefinition The
    {
      get
      {
        // Lazy creation without locking; the shared instance is meant to be initialized once per
        // generation run before segments are built.
        if(instance == null)
        {
          instance = new EdiDefinition();
        }
        return instance;
      }
    }

    /// <summary>
    /// private ctor
    /// </summary>
    private EdiDefinition() 
    {
    }

    /// <summary>
    /// Intialize all settings.
    /// </summary>
    /// <param name="config"></param>
    public static void Initialize(HipaaConfiguration config)
    {
      // ControlNumber is set to a fixed value on every call; the ISA, GS and ST control numbers
      // are taken from the configuration instead, so this value does not reach those segments.
      The.ControlNumber = 23;
      // Delimiters must be copied before any segment is built, because every Build call reads them
      // from this shared instance rather than from the configuration.
      The.SegmentDelimiter = config.SegmentDelimiter;
      The.DataElementDelimiter = config.DataElementDelimiter;
      The.CompositeDataElementDelimiter = config.CompositeDataElementDelimiter;
    }
  }
}
