/*
 * Builds a reflection registry of the HpRecord and HpField attributes, which AttributeCheck
 * validates against. HpData.Def holds one HpDataDef created with HpData's static state. That
 * object scans the assembly declaring HpRecordAttribute and keeps each class marked HpRecord under
 * its full name. Each such class gets an HpRecordDef that maps every HpField property to an
 * HpFieldDef with its kind, range and required flag. Both indexers return null for unknown names,
 * which AttributeCheck relies on to skip unregistered types and unattributed properties.
 * GetAllHpRecordDef builds the same kind of definition for any type without looking at attributes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;

namespace Calvirix.Hipaa.Data
{
    /// <summary>
    /// singleton class to support HpRecordAttribute and HpFieldAttribute.
    /// HpData.Def("table_name")("filed_name").Required represents
    /// the attribute reflection data: whether a filed is Required
    /// </summary>
    internal sealed class HpData
    {
        public HpData() { }

        /// <summary>
        /// Shared by all callers and built once; nothing adds to it afterwards.
        /// </summary>
        public static HpDataDef Def
        {
            get { return _def; }
        }

        static HpDataDef _def = new HpDataDef();
    }

    internal class HpDataDef
    {
        /// <summary>
        /// Keyed by Type.FullName, such as "Calvirix.Hipaa.Data.TestData".
        /// </summary>
        Dictionary<string, HpRecordDef> _defs = new Dictionary<string, HpRecordDef>();
        internal HpDataDef()
        {
            // Only types from the assembly that declares HpRecordAttribute are considered.
            Type[] allTypes = typeof(HpRecordAttribute).Assembly.GetTypes();
            foreach (Type t in allTypes)
            {
                if (Attribute.GetCustomAttribute(t, typeof(HpRecordAttribute)) != null)
                {
                    _defs.Add(t.FullName, new HpRecordDef(t));
                }
            }
        }

        //names that match HpRecordAttribute pattern
        public List<string> Records
        {
            // Returns a new list on each call, so changing it leaves the registry untouched.
            get { return _defs.Keys.ToList(); }
        }

        /// <summary>
        /// The key is a type's full name; an unknown name gives null instead of a
        /// KeyNotFoundException.
        /// </summary>
        internal HpRecordDef this[string field]
        {
            get
            {
                if (_defs.ContainsKey(field))
                {
                    return _defs[field];
                }
                return null;
            }
        }

    }

    internal class HpRecordDef
    {
        /// <summary>
        /// Maps each property name to its field definition, matched case-sensitively as in
        /// PropertyInfo.Name.
        /// </summary>
        Dictionary<string, HpFieldDef> _defs;

        /// <summary>
        /// reflection for a HpRecord/art (ex: HpAddress) it conatins: field name, data type, and min/max length
        /// </summary>
        /// <param name="FullName"></param>
        internal HpRecordDef(string FullName)
        {
            this.Name = FullName;
            _defs = new Dictionary<string, HpFieldDef>();
        }

        internal HpRecordDef(Type t) : this(t.FullName)
        {
            // Type.GetProperties returns public properties only, and those without HpField are
            // left out, so AttributeCheck gets null for them.
            foreach (PropertyInfo pi in t.GetProperties())
            {
                HpFieldAttribute hf = (HpFieldAttribute)Attribute.GetCustomAttribute(pi, typeof(HpFieldAttribute));
                if (hf != null)
                {
                    // Min, Max and Required come straight from the attribute; HpField(1, 50) gives
                    // 1, 50 and true.
                    HpFieldDef fd = new HpFieldDef();

                    fd.Kind = getPropertyType(pi);
                    fd.Min = hf.Min;
                    fd.Max = hf.Max;
                    fd.Required = hf.Required;
                    fd.FieldName = pi.Name;
                    fd.TypeFullName = pi.PropertyType.FullName;

                    _defs.Add(fd.FieldName, fd);

                }
            }
        }
        /// <summary>
        /// Takes every public property with no attribute check, leaving Min and Max at 0 and
        /// Required false; AttributeTest1 uses it for its type report.
        /// </summary>
        internal static HpRecordDef GetAllHpRecordDef(Type t)
        {
            HpRecordDef def = new HpRecordDef(t.FullName);
            foreach (PropertyInfo pi in t.GetProperties())
            {
                HpFieldDef fd = new HpFieldDef();
                fd.Kind = getPropertyType(pi);
                fd.FieldName = pi.Name;
                fd.TypeFullName = pi.PropertyType.FullName;
                def._defs.Add(fd.FieldName, fd);
            }
            return def;
        }

        /// <summary>
        /// Nullable decimal, DateTime, int and double map to the Nullable kinds, List of any T maps
        /// to ListOf, and every other generic is Unknown. Non-generic types are matched by short
        /// name, so int? gives NullableInt, List&lt;TestDataSub&gt; gives ListOf and TestDataSub
        /// gives Unknown.
        /// </summary>
        private static AttributeDataKind getPropertyType(PropertyInfo pi)
        {
            AttributeDataKind kind = AttributeDataKind.Unknown;
            if (pi.PropertyType.IsGenericType)
            {
                if (pi.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    Type[] u = pi.PropertyType.GetGenericArguments();
                    if (u.Length == 1)
                    {
                        kind = AttributeDataKind.Unknown;
                        if (u[0] == typeof(decimal))
                        {
                            kind = AttributeDataKind.NullableMoney;
                        }
                        else if (u[0] == typeof(DateTime))
                        {
                            kind = AttributeDataKind.NullableDateTime;
                        }
                        else if (u[0] == typeof(int))
                        {
                            kind = AttributeDataKind.NullableInt;
                        }
                        else if (u[0] == typeof(double))
                        {
                            kind = AttributeDataKind.NullableDouble;
                        }
                        else
                        {
                            kind = AttributeDataKind.Unknown;
                        }
                    }
                }
                else if (pi.PropertyType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    kind = AttributeDataKind.ListOf;
                }
                else
                {
                    kind = AttributeDataKind.Unknown;
                }
            }
            else
            {
                // Type.Name carries no namespace, so any type named String, Int32 and so on
                // matches here.
                switch (pi.PropertyType.Name)
                {
                    case "String":
                        kind = AttributeDataKind.String;
                        break;
                    case "Int32":
                        kind = AttributeDataKind.Int;
                        break;
                    case "DateTime":
                        kind = AttributeDataKind.DateTime;
                        break;
                    case "Decimal":
                        kind = AttributeDataKind.Money;
                        break;
                    case "Double":
                        kind = AttributeDataKind.Double;
                        break;
                    case "Char":
                        kind = AttributeDataKind.Char;
                        break;
                    case "Boolean":
                        kind = AttributeDataKind.Boolean;
                        break;
                    default:
                        kind = AttributeDataKind.Unknown;
                        break;
                }
            }
            return kind;
        }

        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// biz field name (not database) sorted by HPiece structure design sequence
        /// </summary>
        public List<string> Fields
        {
            get
            {
                // Returns a new list on each call.
                return _defs.Keys.ToList();
            }
        }

        public HpFieldDef this[string field]
        {
            get
            {
                if (_defs.ContainsKey(field))
                {
                    return _defs[field];
                }
                return null;
            }
        }

    }

    /// <summary>
    /// Kind starts as Unknown until HpRecordDef sets it from the property type.
    /// </summary>
    internal class HpFieldDef
    {
        public HpFieldDef()
        {
            this.Kind = AttributeDataKind.Unknown;
        }
        public string FieldName { get; set; }
        public AttributeDataKind Kind { get; set; }
        public string TypeFullName { get; set; }
        public int Min { get; set; }
        public int Max { get; set; }
        public bool Required { get; set; }
    }
}
