using System;
using System.Collections.Generic;

namespace Calvirix.Edi.GenLib
{
  /// <summary>
  ///   REF (Reference Information) segment - 837P (Professional) implementation version: 5010 A1
  ///   See ASC X12 standards: Health Care Claim: Professional, version 005010 , page 152
  /// </summary>
  /// <remarks>
  ///   Provider or organization property or entity address information.  
  /// </remarks>
  public class SegmentREF : EdiSegment
  {
    /// <summary>
    /// Data Element 1: Reference Identification Qualifier - 128 - Code qualifying the Reference Identification. - G1 Prior CVHP Authorization Number
    /// </summary>
    [DEOrder(1)]
    [DENumber("128")]
    public string DE_1 { get; set; }

    /// <summary>
    /// Data Element 2: Reference Identification - 127 - Reference information as defined for a particular Transaction Set or as specified by the Reference Qualifier
    /// </summary>
    [DEOrder(2)]
    [DENumber("127")]
    public string DE_2 { get; set; }

    /// <summary>
    /// Data Element 3: Description - 352 - A free-form description.
    /// </summary>
    [DEOrder(3)]
    [DENumber("352")]
    public string DE_3 { get; set; }

    /// <summary>
    /// Data Element 4: Reference Identifier - C040 - To transmit identifying information as specified by the Reference Qualifier.
    /// </summary>
    [DEOrder(4, 0)]
    [DENumber("C040")]
    public CompositeC040 DE_4 { get; set; }

    /// <summary>
    /// Ctor, initialize segment ID
    /// </summary>
    public SegmentREF()
      : base() 
    { 
      this.SegmentID = "REF"; 
    }

    /// <summary>
    /// Ctor, initialize segment ID
    /// </summary>
    /// <param name="DataItem"></param>
    public SegmentREF(EdiDataItem DataItem)
      : base(DataItem) 
    { 
      // The template ctor copies the inclusion flags; SegmentID is set afterwards.
      this.SegmentID = "REF"; 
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
    static SegmentREF()
    {
      // DE_4 is composite C040 (DEOrder(4, 0)); its sub-elements are joined with the composite
      // delimiter.
      Definition = BuildDefinition(typeof(SegmentREF));
    }

    /// <summary>
    /// Build segment.
    /// </summary>
    /// <returns></returns>
    public override string Build()
    {
      // When DE_3 and DE_4 are null, only REF01 and REF02 are output.
      return Build<SegmentREF>(this);
    }
  }
}
