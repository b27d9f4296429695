using System;
using System.Linq;
using System.Text;

namespace Calvirix.Edi.GenLib
{
  /// <summary>
  /// Header (ISA) and Trailer(IEA) for an electronic 
  /// exchange contained one or more functional groups of health eare claims. 
  /// </summary>
  public class EdiExchange
  {
    /// <summary>
    /// Create all transactions for 837P and 
    /// and enclose with Interchange Control Header (ISA) and Trailer (IEA) segments.
    /// </summary>
    /// <param name="config"></param>
    /// <returns>ready for transmission</returns>
    public static StringBuilder Create(HipaaConfiguration config)
    {
      var exchangeText = new StringBuilder();
      // Order matters: ISA first, then the group, then IEA, since the receiver parses the envelope
      // strictly in sequence.
      exchangeText.Append(ISA(config));
      exchangeText.Append(EdiFunctionalGroup.Create(config));
      exchangeText.Append(IEA(config));
      return exchangeText;
    }

    /// <summary>
    /// Generate ISA segment.
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    public static string ISA(HipaaConfiguration config)
    {
      // ISA is a fixed-width segment, so each text field is trimmed or right-padded to its exact
      // length; for example a SenderID of "ABC" becomes "ABC" followed by 12 spaces.
      var isa = new SegmentISA() 
      { 
        Required = true,
        DE_1 = FixedLength(config.AuthorizationInfoQualifier, 2),
        DE_2 = FixedLength(config.AuthorizationInfo, 10),
        DE_3 = FixedLength(config.SecurityInfoQualifier, 2),
        DE_4 = FixedLength(config.SecurityInfo, 10),
        DE_5 = FixedLength(config.SenderQualifier, 2),
        DE_6 = FixedLength(config.SenderID, 15),
        DE_7 = FixedLength(config.ReceiverQualifier, 2),
        DE_8 = FixedLength(config.ReceiverID, 15),
        DE_9 = config.Now,
        DE_10 = config.Now,
        DE_11 = config.RepeatDelimiter.ToString(),
        DE_12 = FixedLength(config.Version, 5),
        DE_13 = config.ExchangeControlNumber,
        DE_14 = config.AckRequired,
        DE_15 = config.Production ? "P" : "T",
        DE_16 = config.CompositeDataElementDelimiter.ToString(),
      };
      
      return isa.Build();
    }

    /// <summary>
    /// Generate IEA segment.
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    public static string IEA(HipaaConfiguration config)
    {
      var iea = new SegmentIEA() 
      {
        Required = true,
        DE_1 = 1, // Number of included functional groups
        DE_2 = config.ExchangeControlNumber,
      };

      return iea.Build();
    }

    /// <summary>
    /// Trim or pad right until fixed at length.
    /// </summary>
    /// <param name="s"></param>
    /// <param name="length"></param>
    /// <returns></returns>
    private static string FixedLength(string s, int length)
    {
      // Null or empty input still yields a field of the full width, all spaces, so the ISA column
      // positions never shift.
      if(string.IsNullOrEmpty(s)) { return new string(' ', length); }
      // Longer values are truncated, not rejected; for example "ABCDEFGHIJKLMNOP" at length 15
      // becomes "ABCDEFGHIJKLMNO".
      if(s.Length > length) { return s.Substring(0, length); }
      return s.PadRight(length);
    }
  }
}
