using System;
using System.Collections.Generic;

namespace Calvirix.Edi.GenLib
{
  /// <summary>
  ///   ST segment, indicates the start of a transaction set and assigns a control number - 837P (Professional) Implementation guide: version 5010 A1
  ///   See ASC X12 standards: Health Care Claim: Professional, version 005010 , page 42 
  /// </summary>
  /// <remarks>  
  ///   The transaction header.
  /// </remarks>
  public class SegmentST : EdiSegment
  {
    /// <summary>
    /// Data Element 1: Transaction Set Identifier Code - 0143 - Code uniquely identifying a Transaction Set - 837 Health Care Claim 
    /// </summary>
    [DEOrder(1)]
    [DENumber("143")]
    public string DE_1 { get; set; }

    /// <summary>
    /// Data Element 2: Transaction Set Control Number - 0329 - A unique control number assigned by the originator of a transaction set.
    /// </summary>
    [DEOrder(2)]
    [DENumber("329")]
    public string DE_2 { get; set; }

    /// <summary>
    /// Data Element 3: Implementation Convention Reference - 1705 - Reference assigned to identify Implementation Convention - 005010X222A1
    /// </summary>
    [DEOrder(3)]
    [DENumber("1705")]
    public string DE_3 { get; set; }

    /// <summary>
    /// Ctor, initialize SegmentID 
    /// </summary>
    public SegmentST()
      : base() 
    { 
      this.SegmentID = "ST"; 
    }

    /// <summary>
    /// Ctor, initialize SegmentID 
    /// </summary>
    /// <param name="DataItem"></param>
    public SegmentST(EdiDataItem DataItem)
      : base(DataItem) 
    { 
      // The template ctor copies the inclusion flags; SegmentID is set afterwards.
      this.SegmentID = "ST"; 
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
    static SegmentST()
    {
      // DE_2 must equal SE02; both come from the same TxnControlNo calculation.
      Definition = BuildDefinition(typeof(SegmentST));
    }

    /// <summary>
    /// Build segment with EDI reaable data.
    /// </summary>
    /// <returns></returns>
    public override string Build()
    {
      // ST is built before the body, and CountSegment does not count it, hence the +2 in SE.
      return Build<SegmentST>(this);
    }
  }
}
