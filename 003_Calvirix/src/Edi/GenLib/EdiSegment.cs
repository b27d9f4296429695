using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Calvirix.Edi.GenLib
{
  /// <summary>
  /// Seguration of collection of related Data Elements.
  /// </summary>
  public class EdiSegment : EdiDataItem , IDataItem
  {
    /// <summary>
    /// Segment ID is always the first Data Element.
    /// </summary>
    [DEOrder(0)]
    public string SegmentID { get; set; }

    /// <summary>
    /// Derive class must override this method.
    /// </summary>
    /// <returns></returns>
    /// <exception cref="Exception"></exception>
    public virtual string Build()
    {
      // Segments must override Build and pass themselves to Build<T> so that the static Definition
      // of the concrete type is found.
      throw new Exception("EdiSegment.Build() method should be overridden");
    }

    /// <summary>
    /// Internal ctor.
    /// </summary>
    internal EdiSegment() { }

    /// <summary>
    /// Internal ctor.
    /// </summary>
    /// <param name="DataItem"></param>
    internal EdiSegment(EdiDataItem DataItem)
      : base()
    {
      this.Required = DataItem.Required;
      this.Repeat = DataItem.Repeat;
      this.Include = DataItem.Include;
      this.IDs = DataItem.IDs;
    }

    /// <summary>
    /// Build segment string, such as ISA*00*         *00*         *ZZ*SENDERID       *ZZ*RECEIVERID     *170417*1113*^*00501*000000123*0*P*>~
    /// </summary>
    /// <typeparam name="T">derived segment type</typeparam>
    /// <param name="segment">derive class instance, such as new SegmentISA();</param>
    /// <returns></returns>
    /// <exception cref="Exception"></exception>
    protected string Build<T>(T segment)
    {
      string retText = null;
      var t = typeof(T);
      // Definition is looked up by reflection as a non-public static property of T; a segment type
      // without one makes GetProperty return null and throws.
      var definition = t.GetProperty("Definition", BindingFlags.NonPublic | BindingFlags.Static).GetValue(segment) as Dictionary<string, EdiDataDefinition>;
      // A segment that is neither Required nor Include returns null, which appends nothing to the
      // output.
      if(this.Required || this.Include)
      {
        // The array is sized by the element count, so DEOrder positions must run 0..Count-1 with
        // no gaps, or indexing fails.
        var dataElements = new string[definition.Count];
        foreach(var def in definition)
        {
          var val = t.GetProperty(def.Key).GetValue(segment);
          string deValue;
         
          // Position 0 is the segment ID, output as-is; a null SegmentID would throw here.
          if(def.Value.Position == 0) // segment ID
          {
            deValue = val.ToString();
          }
          else
          {
            if(def.Value.IsComposite)
            {
              var type = EdiCompositeType.GetType(def.Value.DataElementNo);
              // A null composite value becomes an empty element, which CleanArray may later trim
              // if it is at the end.
              deValue = val == null ? null : GetCompositeValue(type, def.Value.SubDataElements, val);              
            }
            else // not composite
            {
              var deDef = EdiDataElementDefinition.GetDefinition(def.Value.DataElementNo);
              deValue = GetDataElementValue(deDef, val);            
            }
          }
          dataElements[def.Value.Position] = deValue;
        }

        // Trailing empty elements are dropped, but empty elements in the middle keep their
        // delimiters; for example NM1*IL*1*DOE with DE_4..DE_12 null becomes "NM1*IL*1*DOE~".
        var newOutputRow = CleanArray(dataElements);

        // create segment text  
        retText = string.Join(EdiDefinition.The.DataElementDelimiter.ToString(), newOutputRow) + EdiDefinition.The.SegmentDelimiter;
      }

      return retText;
    }

    /// <summary>
    /// Process composite type - nested Data Elements within a Data Element using EDI Unit Seperator byte.
    /// 
    /// </summary>
    /// <param name="t">Composite data type.</param>
    /// <param name="Definition">Composite definitions.</param>
    /// <param name="compositeDE">Composite Data Element instance.</param>
    /// <returns></returns>
    private string GetCompositeValue(Type t, Dictionary<string, EdiDataDefinition> Definition, object compositeDE)
    {
      var tmpDataElements = new string[Definition.Count];

      foreach(var def in Definition)
      {
        var val = t.GetProperty(def.Key).GetValue(compositeDE);
        string deValue;

        var deDef = EdiDataElementDefinition.GetDefinition(def.Value.DataElementNo);
        deValue = GetDataElementValue(deDef, val);

        // Composite sub-element positions are 1-based, so the first sub-element goes into slot 0.
        tmpDataElements[def.Value.Position-1] = deValue;
      }

      var newRow = CleanArray(tmpDataElements);

      // Sub-elements are joined with the composite delimiter, not the data element delimiter.
      return string.Join(EdiDefinition.The.CompositeDataElementDelimiter.ToString(), newRow);
    }

    /// <summary>
    /// Remove empty non-required Data Element.
    /// </summary>
    /// <param name="a"></param>
    /// <returns></returns>
    private string[] CleanArray(string[] a)
    {
      // remove extra DE
      var lastDE = 0;
      // Finds the last non-empty index; if all are empty, lastDE stays 0 and one slot is kept.
      for(int i=0; i < a.Length; i++)
      {
        if(!string.IsNullOrEmpty(a[i]))
        {
          lastDE = i;
        }
      }

      var finalDEs = new string[lastDE+1];
      Array.Copy(a, finalDEs, lastDE+1);
      return finalDEs;
    }

    /// <summary>
    /// Formating Data Element such as date and time type, numeric type.
    /// See actual type definitions in ASC X12 standards: Health Care Claim: Professional, version 005010 , page 377
    /// </summary>
    /// <param name="deDef"></param>
    /// <param name="o"></param>
    /// <returns></returns>
    /// <exception cref="Exception"></exception>
    private string GetDataElementValue(EdiDataElementDefinition deDef, object o)
    {
      string s = null;
      if(o != null)
      {
        // DeType selects the format: AN and ID pass text through, TM and DT use Max to choose the
        // pattern, and Nn goes to GetNumeric.
        switch(deDef.DeType)
        {
          case "AN":
          case "ID":
              s = o.ToString();
              break;
          case "TM":
            // TM and DT values must be DateTime; any other type throws an InvalidCastException.
            var dtTM = (DateTime)o;
            if(deDef.Max == 8)
            {
                // Max 8 gives hours, minutes, seconds and hundredths; for example 13:05:09.47
                // becomes "13050947".
                s = dtTM.ToString("HHmmssff");
            }
            else if(deDef.Max == 6)
            {
                s = dtTM.ToString("HHmmss");
            }
            else if(deDef.Max == 4)
            {
              s = dtTM.ToString("HHmm");
            }
            else
            {
              throw new Exception($"GetDataElementValue invalid Data Element Definition: {deDef}");
            }
            break;
          case "DT":
            var dtDT = (DateTime)o;
            if(deDef.Max == 8)
            {
              // Max 8 gives a four-digit year, for example 2017-04-17 becomes "20170417"; Max 6
              // gives "170417".
              s = dtDT.ToString("yyyyMMdd");
            }
            else if(deDef.Max == 6)
            {
              s = dtDT.ToString("yyMMdd");
            }
            else
            {
              throw new Exception($"GetDataElementValue invalid Data Element Definition: {deDef}");
            }
            break;
          case "R":
            s = o.ToString();
            break;
          default:
            // Any type starting with "N" counts as numeric, including plain "N" with no decimal
            // digits.
            if(deDef.DeType.Substring(0, 1) == "N")
            {
              s = GetNumeric(deDef, o);
            }
            else
            {
              throw new Exception($"GetDataElementValue invalid Data Element Definition: {deDef}");
            }
            break;
        }
      }
      return s;
    }

    /// <summary>
    /// This generic method locates property by its order.
    /// Currently it searches the first property decorated with DEOrder(Nth) matched.
    /// </summary>
    /// <param name="Nth"></param>
    /// <param name="Value"></param>
    public void SetValue(int Nth, object Value)
    {
        var properties = GetType().GetProperties();
        foreach (var p in properties)
        {
            var atts = p.GetCustomAttributes();
            foreach (var att in atts)
            {
                // Only the first matching property in each attribute list is set; the break leaves
                // just the inner loop, so other properties with the same order are also assigned.
                if ((att as DEOrderAttribute) is DEOrderAttribute attribute)
                {
                    if (attribute.NthDataElement == Nth)
                    {
                        p.SetValue(this, Value);
                        break;
                    }
                }
            }
        }
    }

    private string GetNumeric(EdiDataElementDefinition deDef, object o)
    {
      decimal d;
      // The value round-trips through ToString and then decimal.TryParse with the current culture.
      if(!decimal.TryParse(o.ToString(), out d))
      {
        throw new Exception($"GetNumeric expects decimal value: {o}");
      }

      var format = deDef.DeType;
      if(format.Length > 1)
      {
        int n;
        // The digit after "N" is the implied decimal count; for example "N2" gives n = 2.
        if(!int.TryParse(format.Substring(1, format.Length-1), out n))
        {
          throw new Exception($"GetValue invalid data format: " + format);
        }

        // shift set point to right
        for (int i=0; i < n; i++)
        {
          // Scaling removes the implied decimal point; for example 12.34 with N2 becomes 1234.00,
          // and rounding below drops the trailing ".00".
          d *= 10;
        }
        d = decimal.Round(d);
      }
      var result = d.ToString();
      if(result.Length < deDef.Min)
      {
        // Zero-padding on the left reaches Min; for example "7" with Min 3 becomes "007".
        result = result.PadLeft(deDef.Min, '0');
      }
      return result;
    }

    /// <summary>
    /// Infer data element definition by checking DEOrderAttribute, DENumberAttribute, and data type, if composite.
    /// Exception will be thrown if DEO or DEN attibutes inproperly set.
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    /// <exception cref="Exception"></exception>
    internal static Dictionary<string, EdiDataDefinition> BuildDefinition(Type t)
    {
      var definition = new Dictionary<string, EdiDataDefinition>();
      
      //get type
      var props = t.GetProperties();
      foreach (var p in props)
      {
        var att = p.GetCustomAttribute(typeof(DEOrderAttribute)) as DEOrderAttribute; // order Attribute
        if(att != null)
        {
          string deNo = null;
          // Segment ID properties at order 0 need no DENumber; every other ordered property must
          // have one or the definition build throws.
          if(att.NthDataElement > 0) // segment id is always at 0, no need to set  [DENumber(...)]
          {
            var denAtt = p.GetCustomAttribute(typeof(DENumberAttribute)) as DENumberAttribute;
            if(denAtt == null)
            {
              throw new Exception($"Data Element Number is not define: {p.Name}");
            }
            deNo = denAtt.ID;
          }

          // A second DEOrder argument of 0 or more marks the property as composite; a negative
          // value is taken as a plain element.
          bool isComposite = att.NthCompositeDataElement >= 0;

          Dictionary<string, EdiDataDefinition> subDataElements = null;
          if(isComposite) // if Data Element is composite, build the type definition into DEOrderAttribute
          {
            subDataElements = BuildCompositeDataElementDefintion(deNo);
          }

          // Duplicate property names cannot occur here, so the keys are unique, but positions are
          // not checked for duplicates.
          definition.Add(p.Name, new EdiDataDefinition() { Name = p.Name, Position = att.NthDataElement, IsComposite = isComposite, SubDataElements = subDataElements, DataElementNo = deNo });
        }
      }

      return definition;
    }

    /// <summary>
    /// Build composite DataElemente definition from type
    /// </summary>
    /// <param name="CompositeNo"></param>
    /// <returns></returns>
    /// <exception cref="Exception"></exception>
    private static Dictionary<string, EdiDataDefinition> BuildCompositeDataElementDefintion(string CompositeNo)
    {
      var subFieldDefinition = new Dictionary<string, EdiDataDefinition>();

      // create type from Composite Number
      var compositeType = EdiCompositeType.GetType(CompositeNo);

      // get sub fields
      var compprops = compositeType.GetProperties();
      foreach (var p in compprops)
      {
        var deoAtt= p.GetCustomAttribute(typeof(DEOrderAttribute)) as DEOrderAttribute; // Order Attribute
        if(deoAtt != null)
        {
          string deNo = null;
          if(deoAtt.NthDataElement > 0)
          {
            var denAtt = p.GetCustomAttribute(typeof(DENumberAttribute)) as DENumberAttribute; // Data Element Number Attribute
            if(denAtt == null)
            {
              throw new Exception($"Data Element Number is not define: {p.Name}");
            }

            deNo = denAtt.ID;
          }

          // add to nested Composite Data Element definition
          subFieldDefinition.Add(p.Name, new EdiDataDefinition() { Name = p.Name, Position = deoAtt.NthDataElement, IsComposite = false, SubDataElements = null, DataElementNo = deNo });
        }
      }

      return subFieldDefinition;
    }
  }
}
