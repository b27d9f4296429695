using System;
using System.Collections.Generic;

namespace Calvirix.Edi.GenLib
{
  /// <summary>
  ///   SBR segment - 837P (Professional) implementation version: 5010 A1
  ///   See ASC X12 standards: Health Care Claim: Professional, version 005010 , page 162
  /// </summary>
  /// <remarks>
  ///   Payer Subscriber Information.
  /// </remarks>
  public class SegmentSBR : EdiSegment
  {
    /// <summary>
    /// Data Element 1: Payer Responsibility Sequence Number Code - Code identifying payer payment responsibility - P Primary 
    /// </summary>
    [DEOrder(1)]
    [DENumber("1138")]
    public string DE_1 { get; set; }

    /// <summary>
    /// Data Element 2: Individual Relationship Code - Code indicating the relationship of the insured to the patient
    /// </summary>
    [DEOrder(2)]
    [DENumber("1069")]
    public string DE_2 { get; set; }

    /// <summary>
    /// Data Element 3: Reference Identification - Reference information as defined for a particular Transaction Set or as specified by the Reference Qualifier
    /// </summary>
    [DEOrder(3)]
    [DENumber("127")]
    public string DE_3 { get; set; }

    /// <summary>
    /// Data Element 4: Property and Casualty Line Number - Text identifying the Property and Casualty line of insurance.
    /// </summary>
    [DEOrder(4)]
    [DENumber("93")]
    public string DE_4 { get; set; }

    /// <summary>
    /// Data Element 5: Claim Filing Indicator Code - Code identifying the type of filing
    /// </summary>
    [DEOrder(5)]
    [DENumber("1336")]
    public string DE_5 { get; set; }

    /// <summary>
    /// Data Element 6: Employment Status Code - Code identifying a person's employment status
    /// </summary>
    [DEOrder(6)]
    [DENumber("1143")]
    public string DE_6 { get; set; }

    /// <summary>
    /// Data Element 7: Yes/No Condition or Response Code - Code indicating a Yes or No condition or response
    /// </summary>
    [DEOrder(7)]
    [DENumber("1073")]
    public string DE_7 { get; set; }

    /// <summary>
    /// Data Element 8: Insurance Type Code - Code identifying the type of health insurance provided under the employee's group policy
    /// </summary> 
    [DEOrder(8)]
    [DENumber("584")]
    public string DE_8 { get; set; }

    /// <summary>
    /// Data Element 9: Plan Identifier - 1032 - Code identifying the carrier plan under which the employee is covered
    /// </summary>
    [DEOrder(9)]
    [DENumber("1032")]
    public string DE_9 { get; set; }

    /// <summary>
    /// Ctor, initialize segment ID
    /// </summary>
    public SegmentSBR()
      : base() 
    { 
      this.SegmentID = "SBR"; 
    }

    /// <summary>
    /// Ctor, initialize segment ID
    /// </summary>
    /// <param name="DataItem"></param>
    public SegmentSBR(EdiDataItem DataItem)
      : base(DataItem) 
    { 
      // The template ctor copies the inclusion flags, so the caller decides whether SBR is output.
      this.SegmentID = "SBR"; 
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
    static SegmentSBR()
    {
      // Nine plain elements and no composites, so the definition holds ten entries including the
      // ID.
      Definition = BuildDefinition(typeof(SegmentSBR));
    }

    /// <summary>
    /// Build segment.
    /// </summary>
    /// <returns></returns>
    public override string Build()
    {
      // Empty elements in the middle, such as SBR04 to SBR08, keep their delimiters; only trailing
      // ones are dropped.
      return Build<SegmentSBR>(this);
    }
  }
}
