using System;
using System.Collections.Generic;

namespace Calvirix.Edi.GenLib
{
  /// <summary>
  ///   N4 (Geographic Location) segment - 837P (Professional) implementation version: 5010 A1
  ///   See ASC X12 standards: Health Care Claim: Professional, version 005010 , page 149
  /// </summary>
  /// <remarks>
  ///   Property or entity geographic location information.  
  /// </remarks>
  public class SegmentN4 : EdiSegment
  {
    /// <summary>
    /// Data Element 1: City Name - 19 - Free-form text for city name.
    /// </summary>
    [DEOrder(1)]
    [DENumber("19")]
    public string DE_1 { get; set; }

    /// <summary>
    /// Data Element 2: State or Province Code - 156 - Code (Standard State/Province) as defined by appropriate government agency.
    /// </summary>
    [DEOrder(2)]
    [DENumber("156")]
    public string DE_2 { get; set; }
    
    /// <summary>
    /// Data Element 3: Postal Code - 116 - Code defining international postal zone code excluding punctuation and blanks (extension to be included if assigned).
    /// </summary>
    [DEOrder(3)]
    [DENumber("116")]
    public string DE_3 { get; set; }

    /// <summary>
    /// Data Element 4: Country Code - 26 - Code identifying the country.
    /// </summary>
    [DEOrder(4)]
    [DENumber("26")]
    public string DE_4 { get; set; }

    /// <summary>
    /// Data Element 5: Location Qualifier - 309 - Code identifying type of location.
    /// </summary>
    [DEOrder(5)]
    [DENumber("309")]
    public string DE_5 { get; set; }

    /// <summary>
    /// Data Element 6: Location Identifier - 310 - Code which identifies a specific location.
    /// </summary>
    [DEOrder(6)]
    [DENumber("310")]
    public string DE_6 { get; set; }

    /// <summary>
    /// Data Element 7: Country Subdivision Code - 1715 - Country subdivision code as defined by appropriate government agency.
    /// </summary>
    [DEOrder(7)]
    [DENumber("1715")]
    public string DE_7 { get; set; }

    /// <summary>
    /// Ctor, initialize segment ID
    /// </summary>
    public SegmentN4()
      : base() 
    { 
      this.SegmentID = "N4"; 
    }

    /// <summary>
    /// Ctor, initialize segment ID
    /// </summary>
    /// <param name="DataItem"></param>
    public SegmentN4(EdiDataItem DataItem)
      : base(DataItem) 
    { 
      this.SegmentID = "N4"; 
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
    static SegmentN4()
    {
      // Definition is built once per type on first access to the class.
      Definition = BuildDefinition(typeof(SegmentN4));
    }

    /// <summary>
    /// Build segment.
    /// </summary>
    /// <returns></returns>
    public override string Build()
    {
      return Build<SegmentN4>(this);
    }

    /// <summary>
    /// Ctor, initialize segment ID
    /// </summary>
    public SegmentN4(string city, string state, string zip) : this()
    {
      // Include is forced on; DE_4 to DE_7 stay null and are trimmed from the output.
      this.Include = true;
      this.DE_1 = city;
      this.DE_2 = state;
      // The postal code is passed through as text, with no punctuation removed.
      this.DE_3 = zip;
    }
  }
}
