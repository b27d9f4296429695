using System.Linq;
using System.Text;

namespace Calvirix.Edi.GenLib
{
  /// <summary>
  /// The functional group envelopes one or more logically related, electronic transactions.
  /// </summary>
  internal class EdiFunctionalGroup : EdiLoop, IDataItem
  {
    /// <summary>
    /// Create GS/GE group envelop and enclose transaction(s).
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    public static StringBuilder Create(HipaaConfiguration config)
    {
      var group = new StringBuilder();
      // GS, the transaction, then GE; GE counts the transactions it closes, so anything appended
      // between GS and GE changes that count.
      group.Append(GS(config));
      group.Append(EdiTransaction.Create(config));
      group.Append(GE(config));
      return group;
    }

    /// <summary>
    /// GS segment generator
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    private static string GS(HipaaConfiguration config)
    {
      var gs = new SegmentGS()
      {
        Required = true,
        DE_1 = config.GsFunctionalID,
        DE_2 = config.GsApplicationSenderCode,
        DE_3 = config.GsApplicationReceiverCode,
        DE_4 = config.Now,
        DE_5 = config.Now,
        DE_6 = config.GsFunctionalGroupControlNumber, // GS06 must equal GE02
        DE_7 = config.GsAgencyCode,
        DE_8 = config.GsVersionCode,
      };
      
      return gs.Build();
    }

    /// <summary>
    /// GE segment generator
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    private static string GE(HipaaConfiguration config)
    {
      var ge = new SegmentGE()
      {
        Required = true,
        DE_1 = 1, // number of included transactions
        DE_2 = config.GsFunctionalGroupControlNumber,
      };

      return ge.Build();
    }
  }
}
