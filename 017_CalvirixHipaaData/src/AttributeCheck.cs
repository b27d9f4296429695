/*
 * Validates an object's property values against the field rules that HpData gathers from the
 * HpRecord and HpField attributes. ValidHpRecord looks up the object's type by full name and
 * leaves unregistered types alone. For a registered type it walks every public property. String
 * fields marked with HpField go through LengthRange, while numeric and date kinds pass unchecked.
 * An unmarked property whose type is itself a registered record is validated recursively. The
 * first rule that fails throws an Exception naming the field, so later properties are not checked.
 */
using System;
using System.Reflection;

namespace Calvirix.Hipaa.Data
{
    public static class AttributeCheck
    {
        /// <summary>
        /// When t is registered, value must be a non-null instance of t, because
        /// PropertyInfo.GetValue on a null target throws for instance properties.
        /// </summary>
        public static void ValidHpRecord(Type t, object value)
        {
            // The indexer returns null rather than throwing for a type name with no HpRecord
            // attribute.
            HpRecordDef recordDef = HpData.Def[t.FullName];
            if (recordDef == null)
            {
                return; //not hipaa record type, no need to validate
            }

            foreach (PropertyInfo pi in t.GetProperties())
            {
                object v = pi.GetValue(value);
                HpFieldDef fieldDef = recordDef[pi.Name];
                // A property without HpField has no entry here. It is descended into only when its
                // value is non-null and its declared type is a registered record, so List
                // properties such as TestData.payers are never walked.
                if (fieldDef == null) //not a basic type, likely a HpRecord
                {
                    if (v != null && HpData.Def[pi.PropertyType.FullName] != null) //it is a known hipaa record type
                    {
                        ValidHpRecord(pi.PropertyType, v);
                    }
                    continue;
                }

                switch (fieldDef.Kind)
                {
                    // Numeric and date kinds carry no checks, so the Min and Max on an int
                    // property such as TestData.age have no effect.
                    case AttributeDataKind.Int:
                        break;
                    case AttributeDataKind.Double:
                        break;
                    case AttributeDataKind.Money:
                        break;
                    case AttributeDataKind.DateTime:
                        break;
                    case AttributeDataKind.NullableInt:
                        break;
                    case AttributeDataKind.NullableDouble:
                        break;
                    case AttributeDataKind.NullableMoney:
                        break;
                    case AttributeDataKind.NullableDateTime:
                        break;
                    case AttributeDataKind.String:
                        fieldDef = recordDef[pi.Name];
                        if (fieldDef != null)
                        {
                            // A null string passes the cast and is handled inside LengthRange.
                            LengthRange((string)v, fieldDef.Min, fieldDef.Max, fieldDef.FieldName, fieldDef.Required);
                        }
                        break;
                    // An HpField property whose kind is Unknown, ListOf, Char or Boolean lands
                    // here or in default, so validating such a record throws once that property is
                    // reached.
                    case AttributeDataKind.Unknown:
                        throw new Exception("Unknown reflection type.");
                    default:
                        throw new Exception("Undefined reflection type.");
                }

                //end switch
            }//end foreach
        }
        /// <summary>
        /// Required fields must be non-empty with a length in [min, max]; optional fields may be
        /// null or empty, and only max is enforced for them. For HpField(1, 50), "" throws as
        /// missing and a 51-character value throws as too long; for HpField(0, 10), "" passes.
        /// </summary>
        private static void LengthRange(string s, int min, int max, string fieldName, bool required = false)
        {
            if (required)
            {
                if (string.IsNullOrEmpty(s))
                {
                    throw new Exception(string.Format("{0} is required but missing.  It must be of lenght from {1} to {2}", fieldName, min, max));
                }
                else if (s.Length < min || s.Length > max)
                {
                    throw new Exception(string.Format("{0} has invalid length.  It must be of lenght from {1} to {2}", fieldName, min, max));
                }
            }
            else
            {
                if (string.IsNullOrEmpty(s))
                {
                    return;
                }
                else if (s.Length > max)
                {
                    throw new Exception(string.Format("{0} has invalid length.  It must be of lenght from {1} to {2}", fieldName, min, max));
                }
            }
        }
        private static void ValueEqual(string s, string value, string fieldName)
        {
            if (string.IsNullOrEmpty(s))
            {
                throw new Exception(fieldName + " is missing.: ");
            }
            else if (s != value)
            {
                throw new Exception(fieldName + " value must be: " + value);
            }
        }


    }
}
