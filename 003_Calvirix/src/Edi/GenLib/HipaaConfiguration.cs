using System;

namespace Calvirix.Edi.GenLib
{
  /// <summary>
  /// Envelope settings (ISA/GS/ST), delimiters and HL counters shared by the 837P and 837I configurations.
  /// </summary>
  public abstract class HipaaConfiguration
  {
    /// <summary>
    /// Date and time written into ISA, GS and BHT.
    /// </summary>
    public DateTime Now { get; set; } = DateTime.Now;

    /// <summary>
    /// HL number of the next hierarchical level; the first one is 1.
    /// </summary>
    public int HLNumberCurrent { get; set; } = 1;

    /// <summary>
    /// HL number of the parent level (billing provider) of the next subscriber.
    /// </summary>
    public int HLNumberParent { get; set; } = 1;

    public char SegmentDelimiter { get; set; } = '~';
    public char DataElementDelimiter { get; set; } = '*';
    public char CompositeDataElementDelimiter { get; set; } = ':';
    public char RepeatDelimiter { get; set; } = '^';

    public string AuthorizationInfoQualifier { get; set; }
    public string AuthorizationInfo { get; set; }
    public string SecurityInfoQualifier { get; set; }
    public string SecurityInfo { get; set; }
    public string SenderQualifier { get; set; }
    public string SenderID { get; set; }
    public string ReceiverQualifier { get; set; }
    public string ReceiverID { get; set; }
    public string Version { get; set; }
    public int ExchangeControlNumber { get; set; }
    public string AckRequired { get; set; }
    public string Usage { get; set; }
    public bool Production { get; set; }

    public string GsFunctionalID { get; set; }
    public string GsApplicationSenderCode { get; set; }
    public string GsApplicationReceiverCode { get; set; }
    public int GsFunctionalGroupControlNumber { get; set; }
    public string GsAgencyCode { get; set; }
    public string GsVersionCode { get; set; }

    public string StTxnID { get; set; }
    /// <summary>
    /// Transaction number within the exchange, starting with 1.
    /// </summary>
    public int StControlNumber { get; set; } = 1;
    public string StTxnReference { get; set; }

    /// <summary>
    /// Build the transaction body (BHT and all loops) between ST and SE.
    /// </summary>
    internal abstract string BuildTransaction();

    /// <summary>
    /// Generate the whole ISA...IEA interchange.
    /// </summary>
    public string Build()
    {
      return EdiFile.Generate(this);
    }
  }

  /// <summary>
  /// Configuration of a Health Care Claim: Professional (837P) file.
  /// </summary>
  public class Hipaa837PConfiguration : HipaaConfiguration
  {
    /// <summary>
    /// The 837P transaction: loop descriptors are read by the fillers, loops are set by them.
    /// </summary>
    public HIPAA837P Hipaa837P { get; set; } = new HIPAA837P();

    public Hipaa837PConfiguration()
    {
      StTxnID = EdiDefinition.TransactionIDCode837P;
      StTxnReference = EdiDefinition.ImplementationRelease837P;
    }

    internal override string BuildTransaction()
    {
      return Hipaa837P.Build();
    }
  }

  /// <summary>
  /// Configuration of a Health Care Claim: Institutional (837I) file.
  /// </summary>
  public class Hipaa837IConfiguration : HipaaConfiguration
  {
    /// <summary>
    /// The 837I transaction: loop descriptors are read by the fillers, loops are set by them.
    /// </summary>
    public HIPAA837I Hipaa837I { get; set; } = new HIPAA837I();

    public Hipaa837IConfiguration()
    {
      StTxnID = EdiDefinition.TransactionIDCode837I;
      StTxnReference = EdiDefinition.ImplementationRelease837I;
    }

    internal override string BuildTransaction()
    {
      return Hipaa837I.Build();
    }
  }
}
