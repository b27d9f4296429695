using System;
using System.Collections.Generic;

namespace Calvirix.Edi.GenLib
{
  /// <summary>
  /// PRV (Provider Information Segment) - 837P (Professional) implementation version: 5010 A1
  /// See ASC X12 standards: Health Care Claim: Professional, version 005010 , page 126
  /// </summary>
  /// <remarks>
  /// This segment specifies the identification or the provider taxonomy code of the provider
  /// </remarks>
  public class SegmentPRV : EdiSegment
  {
    /// <summary>
    /// Data Element 1: Code identifying the type of provider.
    /// </summary>
    [DEOrder(1)]
    [DENumber("1221")]
    public string DE_1 { get; set; }

    /// <summary>
    /// Data Element 2: Code identifying the agency assigning the code values.
    /// </summary>
    [DEOrder(2)]
    [DENumber("128")]
    public string DE_2 { get; set; }

    /// <summary>
    /// Data Element 3: Reference Identification
    /// </summary>
    [DEOrder(3)]
    [DENumber("127")]
    public string DE_3 { get; set; }

    /// <summary>
    /// Data Element 4: Property and Casualty Line Number
    /// </summary>
    [DEOrder(4)]
    [DENumber("156")]
    public string DE_4 { get; set; }

    /// <summary>
    /// Data Element 5: Code identifying specialty
    /// </summary>
    [DEOrder(5, 0)]
    [DENumber("C035")]
    public CompositeC035 DE_5 { get; set; }

    /// <summary>
    /// Data Element 6: Code indicating more than one specialty for this provider
    /// </summary>
    [DEOrder(6)]
    [DENumber("1223")]
    public string DE_6 { get; set; }

    /// <summary>
    /// Ctor, initialize segment ID
    /// </summary>
    public SegmentPRV()
      : base() 
    { 
      this.SegmentID = "PRV"; 
    }

    /// <summary>
    /// Ctor, initialize segment ID
    /// </summary>
    /// <param name="DataItem"></param>
    public SegmentPRV(EdiDataItem DataItem)
      : base(DataItem) 
    { 
      // The template ctor copies the inclusion flags, so the caller decides whether PRV is output.
      this.SegmentID = "PRV"; 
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
    static SegmentPRV()
    {
      // DE_5 is composite C035 (marked by DEOrder(5, 0)), so its sub-elements are joined with the
      // composite delimiter.
      Definition = BuildDefinition(typeof(SegmentPRV));
    }

    /// <summary>
    /// Build segment.
    /// </summary>
    /// <returns></returns>
    public override string Build()
    {
      // A null DE_5 gives an empty fifth element; it is trimmed only if DE_6 is also empty.
      return Build<SegmentPRV>(this);
    }
  }
}
