using System;
using System.Collections.Generic;

namespace Calvirix.Edi.GenLib
{
  /// <summary>
  ///   HL (Hierarchical Level) segment - 837P (Professional) implementation version: 5010 A1
  ///   See ASC X12 standards: Health Care Claim: Professional, version 005010 , page 122
  /// </summary>
  /// <remarks>
  ///   Identifies a dependent hierarchical level. 
  /// </remarks>
  public class SegmentHL : EdiSegment
  {
    /// <summary>
    /// Data Element 1: Hierarchical ID Number - 628 - A unique number assigned by the sender to identify a particular data segment in a hierarchical structure.
    /// </summary>
    [DEOrder(1)]
    [DENumber("628")]
    public string DE_1 { get; set; }

    /// <summary>
    /// Data Element 2: Hierarchical Parent ID Number - 734 - Identification number of the next senior hierarchical data segment to which the current data segment is subordinate.
    /// </summary>
    [DEOrder(2)]
    [DENumber("734")]
    public string DE_2 { get; set; }

    /// <summary>
    /// Data Element 3: Hierarchical Level Code - 735 - Code defining the characteristics of a level in a hierarchical structure.
    /// 20 Information Source
    /// 21 Info Receiver
    /// 22 Subscriber
    /// 23 Dependent
    /// </summary>
    [DEOrder(3)]
    [DENumber("735")]
    public string DE_3 { get; set; }

    /// <summary>
    /// Data Element 4: Hierarchical Child Code - 736 - Code indicating if there are hierarchical child data segments subordinate to the current hierarchical data segment
    /// 0 No subordinate HL Segment in this Hierarchical structure
    /// 1 Additional subordinate HL data segment in this hierarchical structure
    /// </summary>
    [DEOrder(4)]
    [DENumber("736")]
    public string DE_4 { get; set; }

    /// <summary>
    /// Ctor, initialize segment ID
    /// </summary>
    public SegmentHL()
      : base() 
    { 
      this.SegmentID = "HL"; 
    }

    /// <summary>
    /// Ctor, initialize segment ID
    /// </summary>
    /// <param name="DataItem"></param>
    public SegmentHL(EdiDataItem DataItem)
      : base(DataItem) 
    { 
      this.SegmentID = "HL"; 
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
    static SegmentHL()
    {
      // Definition is built once per type on first access to the class.
      Definition = BuildDefinition(typeof(SegmentHL));
    }

    /// <summary>
    /// Build segment.
    /// </summary>
    /// <returns></returns>
    public override string Build()
    {
      return Build<SegmentHL>(this);
    }

    /// <summary>
    /// Ctor, initialize segment ID
    /// </summary>
    public SegmentHL(int MyID, int? ParentID, string HLCode, bool HasChild = false) : this()
    {
      // Include rather than Required, so the segment is output only through the Include flag.
      this.Include = true;
      this.DE_1 = MyID.ToString();
      // A null ParentID leaves HL02 empty, which marks a top-level node; the delimiter between
      // HL01 and HL03 stays.
      this.DE_2 = ParentID.HasValue ? ParentID.Value.ToString() : null;
      this.DE_3 = HLCode;
      // HL04 is always output, "1" or "0", so trailing trimming never removes it.
      this.DE_4 = HasChild ? "1" : "0";
    }
  }
}
