using System;
using System.Collections.Generic;

namespace Calvirix.Edi.GenLib
{
  /// <summary>
  ///   NM1 (Individual or Organizational Name) segment - 837P (Professional) implementation version: 5010 A1
  ///   See ASC X12 standards: Health Care Claim: Professional, version 005010 , page 106
  /// </summary>
  /// <remarks>
  ///   Supports billing, pay-to-plan, and pay-to-provider name, address, contact for dependent level and service line level. 
  /// </remarks>
  public class SegmentNM1 : EdiSegment
  {
    /// <summary>
    /// Data Element 1: Entity Identifier Code - 98 - Code identifying an organizational entity, a physical location, property or an individual
    /// </summary>
    [DEOrder(1)]
    [DENumber("98")]
    public string DE_1 { get; set; }

    /// <summary>
    /// Data Element 2: Entity Type Qualifier - 1065 - Code qualifying the type of entity
    /// </summary>
    [DEOrder(2)]
    [DENumber("1065")]
    public string DE_2 { get; set; }

    /// <summary>
    /// Data Element 3: Name Last or Organization Name - 1035 - Individual last name or organizational name
    /// </summary>
    [DEOrder(3)]
    [DENumber("1035")]
    public string DE_3 { get; set; }

    /// <summary>
    /// Data Element 4: Name First - 1036 - Individual first name - (Required when NM102 = 1) 
    /// </summary>
    [DEOrder(4)]
    [DENumber("1036")]
    public string DE_4 { get; set; }

    /// <summary>
    /// Data Element 5: Name Middle - 1037 - Individual middle name or initial
    /// </summary>
    [DEOrder(5)]
    [DENumber("1037")]
    public string DE_5 { get; set; }

    /// <summary>
    /// Data Element 6: Name Prefix - 1038 - Prefix to individual name 
    /// </summary>
    [DEOrder(6)]
    [DENumber("1038")]
    public string DE_6 { get; set; }

    /// <summary>
    /// Data Element 7: Name Suffix - 1039 - Suffix to individual name
    /// </summary>
    [DEOrder(7)]
    [DENumber("1039")]
    public string DE_7 { get; set; }

    /// <summary>
    /// Data Element 8: Identification Code Qualifier - 66 - Code designating the system/method of code structure used for Identification Code (67) - MI Member Identification Number
    /// </summary>
    [DEOrder(8)]
    [DENumber("66")]
    public string DE_8 { get; set; }

    /// <summary>
    /// Data Element 9: Identification Code - 67 - Code identifying a party or other code
    /// </summary>
    [DEOrder(9)]
    [DENumber("67")]
    public string DE_9 { get; set; }

    /// <summary>
    /// Data Element 10: Entity Relationship Code - Code describing entity relationship - Y Yes
    /// </summary>
    [DEOrder(10)]
    [DENumber("706")]
    public string DE_10 { get; set; }

    /// <summary>
    /// Data Element 11: Entity Identifier Code - Code identifying an organizational entity, a physical location, property or an individual
    /// </summary>
    [DEOrder(11)]
    [DENumber("98")]
    public string DE_11 { get; set; }

    /// <summary>
    /// Data Element 12: Name Last or Organization Name - 1035 - Individual last name or organizational name
    /// </summary>
    [DEOrder(12)]
    [DENumber("1035")]
    public string DE_12 { get; set; }

    /// <summary>
    /// Ctor, initialize segment ID
    /// </summary>
    public SegmentNM1()
      : base() 
    { 
      // NM1 has twelve elements after the ID; trailing nulls are trimmed on output.
      this.SegmentID = "NM1"; 
    }

    /// <summary>
    /// Ctor, initialize segment ID
    /// </summary>
    /// <param name="DataItem"></param>
    public SegmentNM1(EdiDataItem DataItem)
      : base(DataItem) 
    { 
      this.SegmentID = "NM1"; 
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
    static SegmentNM1()
    {
      // DE_1 and DE_11 share element 98, and DE_3 and DE_12 share 1035; the formatting comes from
      // the element number, not the property.
      Definition = BuildDefinition(typeof(SegmentNM1));
    }

    /// <summary>
    /// Build segment.
    /// </summary>
    /// <returns></returns>
    public override string Build()
    {
      // With neither Required nor Include set, this returns null and the segment is omitted.
      return Build<SegmentNM1>(this);
    }
  }
}
