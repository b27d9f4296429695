using System;
using System.Linq;
using System.Text;

namespace Calvirix.Edi.GenLib
{
  /// <summary>
  /// Transaction envelopes all loops of claim information.
  /// </summary>
  public class EdiTransaction : EdiLoop, IDataItem
  {
    /// <summary>
    /// Create ST/SE transaction envelop and enclose loops(s).
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    public static StringBuilder Create(HipaaConfiguration config)
    {
      var txn = new StringBuilder();
      txn.Append(ST(config));
      
      var tempContent = config.BuildTransaction();

      // Counts only the body segments by their terminator; a segment delimiter inside any data
      // value would raise the count.
      var countUpToSEsegment = CountSegment(tempContent, config.SegmentDelimiter);
      
      txn.Append(tempContent);
      // The SE count includes ST and SE themselves, so 10 body segments give 12.
      txn.Append(SE(config, countUpToSEsegment + 2)); // add self (+1) and self paired ST header (+1)
      return txn;
    }

    /// <summary>
    /// ST transaction header segment generator.
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    protected static string ST(HipaaConfiguration config)
    {
      var st = new SegmentST()
      {
        Required = true,
        DE_1 = config.StTxnID,
        DE_2 = TxnControlNo(config),
        DE_3 = config.StTxnReference,
      };

      return st.Build();
    }

    /// <summary>
    /// SE transaction trailer segment generator.
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    protected static string SE(HipaaConfiguration config, int count)
    {
      var se = new SegmentSE()
      {
        Required = true,
        DE_1 = count,
        DE_2 = TxnControlNo(config),
      };
      
      return se.Build();
    }

    /// <summary>
    /// Control number combines the last five digits of the exchange control number with the transaction control number.
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    private static string TxnControlNo(HipaaConfiguration config) 
    { 
      // For example, an exchange control number of 123 with StControlNumber 1 gives 123 * 10000 +
      // 1, which is "1230001"; the value is computed in int, so large exchange numbers can
      // overflow.
      return ((config.ExchangeControlNumber % 100000) * (10000) + config.StControlNumber).ToString(); 
    }
    
    /// <summary>
    /// Count segments by their delimiter.
    /// </summary>
    /// <param name="str1"></param>
    /// <param name="pattern"></param>
    /// <returns></returns>
    private static int CountSegment(string str1, char pattern)
    {
      int count = 0;
      int i = 0;
      // Counts non-overlapping occurrences; an empty string gives 0.
      while ((i = str1.IndexOf(pattern, i)) != -1)
      {
        i++;
        count++;
      }
      return (count);
    }
  }
}
