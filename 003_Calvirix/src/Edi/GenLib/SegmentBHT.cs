using System;
using System.Collections.Generic;

namespace Calvirix.Edi.GenLib
{
  /// <summary>
  ///   BHT (Beginning of Hierarchical Transaction) segment, 837P (Professional) Implementation guide: version 5010 A1
  ///   See ASC X12 standards: Health Care Claim: Professional, version 005010 , page 92
  /// </summary>
  /// <remarks>  
  ///   BHT01: Structure Code - 0019 - Identifies the structure of the Implementation Guidelines
  ///   BHT02: Purpose Code - 1005 - Code identifying purpose of transaction set - 00 Original
  ///   BHT03: Reference Identification - 0127 - Submitter's Transaction Identification or Number - 0127-93
  ///   BHT04: Transaction Set Creation Date - 0373 - Creation Date (CCYYMMDD): Date expressed in the format CCYYMMDD where CC represents the first two digits of the calendar year.  0373-337
  ///   BHT05: Transaction Set Creation Time - 0337 - Time Expressed in 24-hour clock time as follows:  HHMMDD, or HHMMSS, or HHMMSSD, or HHMMSSDD
  ///   BHT06: Transaction Type Code - 0640 - Code specifying the type of transaction  - CH Chargeable
  /// </remarks>
  public class SegmentBHT : EdiSegment
  {
    /// <summary>
    /// Data Element 1: Purpose Code - 1005 - Code identifying purpose of transaction set
    /// </summary>
    [DEOrder(1)]
    [DENumber("1005")]
    public string DE_1 { get; set; }

    /// <summary>
    /// Data Element 2: Reference Identification - 0353 - Structure Code - Code identifying the hierarchical structure of a document 
    /// </summary>
    [DEOrder(2)]
    [DENumber("353")]
    public string DE_2 { get; set; }

    /// <summary>
    /// Data Element 3: Reference Identification - 0127 - Reference Identification - Reference information as defined for a particular Transaction Set or as specified by the Reference Qualifier
    /// </summary>
    [DEOrder(3)]
    [DENumber("127")]
    public string DE_3 { get; set; }

    /// <summary>
    /// Data Element 4: Date - 0373 - Date expressed as CCYYMMDD
    /// </summary>
    [DEOrder(4)]
    [DENumber("373")]
    public DateTime? DE_4 { get; set; }

    /// <summary>
    /// Data Element 5: Time - 0337 - Time expressed in 24-hour clock time as follows:  HHMM, or HHMMSS, or HHMMSSD, or HHMMSSDD 
    /// </summary>
    [DEOrder(5)]
    [DENumber("337")]
    public DateTime? DE_5 { get; set; }
    
    /// <summary>
    /// Data Element 6: Transaction Type Code - 0640 -  Code specifying the type of transaction - CH Chargeable
    /// </summary>
    [DEOrder(6)]
    [DENumber("640")]
    public string DE_6 { get; set; }

    /// <summary>
    /// Ctor, initialize SegmentID 
    /// </summary>
    public SegmentBHT()
      : base() 
    { 
      // SegmentID fills position 0 of the output and must be set before Build.
      this.SegmentID = "BHT"; 
    }

    /// <summary>
    /// Ctor, initialize SegmentID 
    /// </summary>
    /// <param name="DataItem"></param>
    public SegmentBHT(EdiDataItem DataItem)
      : base(DataItem) 
    { 
      // Copies Required, Include, Repeat and IDs from the template item, then fixes the ID.
      this.SegmentID = "BHT"; 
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
    static SegmentBHT()
    {
      // The static ctor builds the reflection definition once per type; a missing DENumber makes
      // type initialization fail on first use.
      Definition = BuildDefinition(typeof(SegmentBHT));
    }

    /// <summary>
    /// Build segment with EDI reaable data.
    /// </summary>
    /// <returns></returns>
    public override string Build()
    {
      // Build<T> must receive the concrete type so that this class's Definition is found.
      return Build<SegmentBHT>(this);
    }
  }
}
