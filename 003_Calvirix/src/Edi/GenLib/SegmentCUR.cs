using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Edi.GenLib
{
  /// <summary>
  /// CUR (Foreign Currency Information) segment - 837P (Professional) implementation version: 5010 A1
  /// See ASC X12 standards: Health Care Claim: Professional, version 005010 , page 309
  /// </summary>
  /// <remarks>
  /// This segment specifies foreign currency information applicable in an Interchange.
  /// </remarks>
  public class SegmentCUR : EdiSegment
  {
    /// <summary>
    /// Data Element 1: Code identifying an organizational entity, a physical location, property, or an individual.
    /// </summary>
    [DEOrder(1)]
    [DENumber("98")]
    public string DE_1 { get; set; }

    /// <summary>
    /// Data Element 2: Code (from ISO 4217 Code List) for the designation of the currency used in the transaction (may be other than USD).
    /// </summary>
    [DEOrder(2)]
    [DENumber("100")]
    public string DE_2 { get; set; }

    /// <summary>
    /// Data Element 3: The monetary amount applicable to the specified currency.
    /// </summary>
    [DEOrder(3)]
    [DENumber("280")]
    public decimal? DE_3 { get; set; }

    /// <summary>
    /// Data Element 4: Code identifying an organizational entity, a physical location, property, or an individual.
    /// </summary>
    [DEOrder(4)]
    [DENumber("98")]
    public string DE_4 { get; set; }

    /// <summary>
    /// Data Element 5: Code (from ISO 4217 Code List) for the designation of the currency used in the transaction (may be other than USD).
    /// </summary>
    [DEOrder(5)]
    [DENumber("100")]
    public string DE_5 { get; set; }

    /// <summary>
    /// Data Element 6:  Code indicating the source of the monetary exchange rate.
    /// </summary>
    [DEOrder(6)]
    [DENumber("669")]
    public string DE_6 { get; set; }

    /// <summary>
    /// Data Element 7:  Code identifying the relational factor between exchange rate and base currency(ISO 1)
    /// </summary> 
    [DEOrder(7)]
    [DENumber("374")]
    public string DE_7 { get; set; }

    /// <summary>
    /// Data Element 8: Rate exchange expiration date in format CCYYMMDD (ISO 3)
    /// </summary> 
    [DEOrder(8)]
    [DENumber("373")]
    public DateTime? DE_8 { get; set; }

    /// <summary>
    /// Data Element 9: Rate exchange expiration date in format CCYYMMDD (ISO 3)
    /// </summary>
    [DEOrder(9)]
    [DENumber("337")]
    public DateTime? DE_9 { get; set; }

    /// <summary>
    /// Data Element 10: Code identifying the relational factor between exchange rate and base currency(ISO 1)
    /// </summary>
    [DEOrder(10)]
    [DENumber("374")]
    public string DE_10 { get; set; }

    /// <summary>
    /// Data Element 11: Rate exchange expiration date in format CCYYMMDD (ISO 3)
    /// </summary>
    [DEOrder(11)]
    [DENumber("373")]
    public DateTime? DE_11 { get; set; }

    /// <summary>
    /// Data Element 12: Rate exchange expiration date in format CCYYMMDD (ISO 3)
    /// </summary>
    [DEOrder(12)]
    [DENumber("337")]
    public DateTime? DE_12 { get; set; }
    /// <summary>
    /// Data Element 13: Code identifying the relational factor between exchange rate and base currency(ISO 1)
    /// </summary>
    [DEOrder(13)]
    [DENumber("374")]
    public string DE_13 { get; set; }

    /// <summary>
    /// Data Element 14: Rate exchange expiration date in format CCYYMMDD (ISO 3)
    /// </summary>
    [DEOrder(14)]
    [DENumber("373")]
    public DateTime? DE_14 { get; set; }

    /// <summary>
    /// Data Element 15: Rate exchange expiration date in format CCYYMMDD (ISO 3)
    /// </summary>
    [DEOrder(15)]
    [DENumber("337")]
    public DateTime? DE_15 { get; set; }

    /// <summary>
    /// Data Element 16: Code identifying the relational factor between exchange rate and base currency(ISO 1)
    /// </summary>
    [DEOrder(16)]
    [DENumber("374")]
    public string DE_16 { get; set; }

    /// <summary>
    /// Data Element 17: Rate exchange expiration date in format CCYYMMDD (ISO 3)
    /// </summary>
    [DEOrder(17)]
    [DENumber("373")]
    public DateTime? DE_17 { get; set; }

    /// <summary>
    /// Data Element 18: Rate exchange expiration date in format CCYYMMDD (ISO 3)
    /// </summary>
    [DEOrder(18)]
    [DENumber("337")]
    public DateTime? DE_18 { get; set; }

    /// <summary>
    /// Data Element 19: Code identifying the relational factor between exchange rate and base currency(ISO 1)
    /// </summary>
    [DEOrder(19)]
    [DENumber("374")]
    public string DE_19 { get; set; }

    /// <summary>
    /// Data Element 20: Rate exchange expiration date in format CCYYMMDD (ISO 3)
    /// </summary>
    [DEOrder(20)]
    [DENumber("373")]
    public DateTime? DE_20 { get; set; }

    /// <summary>
    /// Data Element 21: Rate exchange expiration date in format CCYYMMDD (ISO 3)
    /// </summary>
    [DEOrder(21)]
    [DENumber("337")]
    public DateTime? DE_21 { get; set; }

    /// <summary>
    /// Ctor, initialize segment ID
    /// </summary>
    public SegmentCUR()
      : base() 
    { 
      // CUR has 21 elements; only set elements up to the last non-empty one are output.
      this.SegmentID = "CUR"; 
    }

    /// <summary>
    /// Ctor, initialize segment ID
    /// </summary>
    /// <param name="DataItem"></param>
    public SegmentCUR(EdiDataItem DataItem)
      : base(DataItem) 
    { 
      // The template ctor copies the inclusion flags, so the caller decides whether CUR is output.
      this.SegmentID = "CUR"; 
    }

    /// <summary>
    /// Lazy instantiation of segment definition.
    /// </summary>
    internal static Dictionary<string, EdiDataDefinition> Definition
    {
      get;
    }

    /// <summary>
    /// Build segment definition once.
    /// </summary>
    static SegmentCUR()
    {
      // Element 373 properties are formatted as DT and 337 as TM, so those nullable DateTime
      // properties must hold real dates or be null.
      Definition = BuildDefinition(typeof(SegmentCUR));
    }

    /// <summary>
    /// Build segment.
    /// </summary>
    /// <returns></returns>
    public override string Build()
    {
      // DE_3 is decimal? and goes through GetNumeric if element 280 is an N type, which scales it
      // by the implied decimals.
      return Build<SegmentCUR>(this);
    }
  }
}
