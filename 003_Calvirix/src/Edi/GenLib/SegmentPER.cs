using System;
using System.Collections.Generic;

namespace Calvirix.Edi.GenLib
{
  /// <summary>
  ///   PER (Submitter EDI Contact Information) segment -  837P (Professional) implementation version: 5010 A1
  ///   See ASC X12 standards: Health Care Claim: Professional, version 005010 , page 114
  /// </summary>
  /// <remarks>
  ///   Submitter name, phone, email, etc. 
  /// </remarks>
  public class SegmentPER : EdiSegment
  {
    /// <summary>
    /// Data Element 1: Contact Function Code - 366 - Code identifying the major duty or responsibility of the person or group named.  Code 'IC' Information Contact
    /// </summary>
    [DEOrder(1)]
    [DENumber("366")]
    public string DE_1 { get; set; }

    /// <summary>
    /// Data Element 2: Name - 93 - Free-form name.   Name of the Submitter EDI Contact
    /// </summary>
    [DEOrder(2)]
    [DENumber("93")]
    public string DE_2 { get; set; }

    /// <summary>
    /// Data Element 3: Communication Number Qualifier - 365 - Code identifying the type of communication number,  ED Electronic Data Interchange (EDI) Access Number
    /// </summary>
    [DEOrder(3)]
    [DENumber("365")]
    public string DE_3 { get; set; }

    /// <summary>
    /// Data Element 4: Communication Number - 364 - Complete communications number including country or area code when applicable
    /// </summary>
    [DEOrder(4)]
    [DENumber("364")]
    public string DE_4 { get; set; }

    /// <summary>
    /// Data Element 5: Communication Number Qualifier - 365 - Code identifying the type of communication number - EM Electronic Mail
    /// </summary>
    [DEOrder(5)]
    [DENumber("365")]
    public string DE_5 { get; set; }

    /// <summary>
    /// Data Element 6: Communication Number - 364 - Complete communications number including country or area code when applicable
    /// </summary>
    [DEOrder(6)]
    [DENumber("364")]
    public string DE_6 { get; set; }

    /// <summary>
    /// Data Element 7: Communication Number Qualifier - 365 - Code identifying the type of communication number - FX Facsimile
    /// </summary>
    [DEOrder(7)]
    [DENumber("365")]
    public string DE_7 { get; set; }

    /// <summary>
    /// Data Element 8: Communication Number - 364 - Complete communications number including country or area code when applicable
    /// </summary>
    [DEOrder(8)]
    [DENumber("364")]
    public string DE_8 { get; set; }

    /// <summary>
    /// Data Element 9: Contact Inquiry Reference - 443 - Additional information to specify the type of contact information
    /// </summary>
    [DEOrder(9)]
    [DENumber("443")]
    public string DE_9 { get; set; }

    /// <summary>
    /// Ctor, initialize segment ID
    /// </summary>
    public SegmentPER()
      : base() 
    { 
      // SegmentID "PER" is position 0 and is output verbatim.
      this.SegmentID = "PER"; 
    }

    /// <summary>
    /// Ctor, initialize segment ID
    /// </summary>
    /// <param name="DataItem"></param>
    public SegmentPER(EdiDataItem DataItem)
      : base(DataItem) 
    { 
      this.SegmentID = "PER"; 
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
    static SegmentPER()
    {
      // DE_3/DE_5/DE_7 share element 365 and DE_4/DE_6/DE_8 share 364, so they are formatted
      // identically.
      Definition = BuildDefinition(typeof(SegmentPER));
    }

    /// <summary>
    /// Build segment.
    /// </summary>
    /// <returns></returns>
    public override string Build()
    {
      return Build<SegmentPER>(this);
    }

    public SegmentPER(string ID) : this()
    {
      // Required makes the segment always output; the ID argument is ignored and DE_7 through DE_9
      // stay null.
      Required = true;
      DE_1 = "IC";
      DE_2 = "Contact Person";
      DE_3 = "EM";
      DE_4 = "contact@mail.example";
      DE_5 = "TE";
      DE_6 = "8005551111";
    }
  }
}
