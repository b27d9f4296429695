using System;
using System.Collections.Generic;

namespace Calvirix.Edi.GenLib
{
  /// <summary>
  ///   N3 (Address Information) - 837P (Professional) implementation version: 5010 A1
  ///   See ASC X12 standards: Health Care Claim: Professional, version 005010 , page 147
  /// </summary>
  /// <remarks>
  ///   Provider or organization property or entity address information.  
  /// </remarks>
  public class SegmentN3 : EdiSegment
  {
    /// <summary>
    /// Data Element 1: Address Information - 166 -Information for each address line should contain an entry such as but not limited to: .
    /// </summary>
    [DEOrder(1)]
    [DENumber("166")]
    public string DE_1 { get; set; }

    /// <summary>
    /// Data Element 2: Address Information - 166 -Information for each address line should contain an entry such as but not limited to: .
    /// </summary>
    [DEOrder(2)]
    [DENumber("166")]
    public string DE_2 { get; set; }

    /// <summary>
    /// Ctor, initialize segment ID
    /// </summary>
    public SegmentN3()
      : base() 
    { 
      this.SegmentID = "N3"; 
    }

    /// <summary>
    /// Ctor, initialize segment ID
    /// </summary>
    /// <param name="DataItem"></param>
    public SegmentN3(EdiDataItem DataItem)
      : base(DataItem) 
    { 
      this.SegmentID = "N3"; 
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
    static SegmentN3()
    {
      // Both elements use number 166 and share its formatting.
      Definition = BuildDefinition(typeof(SegmentN3));
    }

    /// <summary>
    /// Build segment.
    /// </summary>
    /// <returns></returns>
    public override string Build()
    {
      return Build<SegmentN3>(this);
    }

    /// <summary>
    /// Ctor, initialize segment ID
    /// </summary>
    /// <param name="DataItem"></param>
    public SegmentN3(EdiDataItem SegmentN3, string address1, string address2 = null) : this(SegmentN3)
    {
      // This chains to the template ctor, so the inclusion comes from the passed item, not forced
      // on.
      this.DE_1 = address1;
      this.DE_2 = address2;
    }

    /// <summary>
    /// Ctor, initialize segment ID
    /// </summary>
    /// <param name="DataItem"></param>
    public SegmentN3(string address1, string address2 = null): this()
    {
      // Include is forced on, so this overload always outputs the segment.
      this.Include = true;
      this.DE_1 = address1;
      // A null second address line is trimmed from the end, giving "N3*line1~".
      this.DE_2 = address2;
    }
  }
}
