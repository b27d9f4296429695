using System;
using System.Collections.Generic;

namespace Calvirix.Edi.GenLib
{
  /// <summary>
  ///   SE segment, end of transaction - 837P (Professional) Implementation guide: version 5010 A1
  ///   See ASC X12 standards: Health Care Claim: Professional, version 005010 , page 49
  /// </summary>
  /// <remarks>  
  ///   The transaction trailer.
  /// </remarks>
  public class SegmentSE : EdiSegment
  {
    /// <summary>
    /// Data Element 1: Transaction Segment Count - 0096 - Total number of segments included in a transaction set including ST and SE segments.
    /// </summary>
    [DEOrder(1)]
    [DENumber("96")]
    public int? DE_1 { get; set; }
    
    /// <summary>
    /// Data Element 2: Transaction Set Control Number - 0329 - Identifying control number  - Must be identical to ST02.The control number is unique, starting with 0001, for each ST-SE transaction within an interchange envelope
    /// </summary>
    [DEOrder(2)]
    [DENumber("329")]
    public string DE_2 { get; set; }

    /// <summary>
    /// Ctor, initialize SegmentID 
    /// </summary>
    public SegmentSE()
      : base() 
    { 
      this.SegmentID = "SE"; 
    }

    /// <summary>
    /// Ctor, initialize SegmentID 
    /// </summary>
    /// <param name="DataItem"></param>
    public SegmentSE(EdiDataItem DataItem)
      : base(DataItem) 
    { 
      // SegmentID "SE" fills position 0.
      this.SegmentID = "SE"; 
    }

    /// <summary>
    /// Lazy instantiation of segment definition.
    /// </summary>
    internal static Dictionary<string, EdiDataDefinition> Definition
    {
      get;
    }

    /// <summary>
    /// Run once use reflaction to provide EDI reaable data.
    /// </summary>
    static SegmentSE()
    {
      // DE_1 is int? and element 96 is formatted through its definition type, numeric or text.
      Definition = BuildDefinition(typeof(SegmentSE));
    }

    /// <summary>
    /// Build segment with EDI reaable data.
    /// </summary>
    /// <returns></returns>
    public override string Build()
    {
      // The count passed by EdiTransaction already includes ST and SE.
      return Build<SegmentSE>(this);
    }
  }
}
