/*
 * Writes a report of types for inspection. Every type in the attribute's assembly gets a
 * definition from GetAllHpRecordDef, whether or not it is attributed. Each type name is followed
 * by its properties of Unknown kind whose type is not itself declared in that assembly. The text
 * goes to AllHipaaClasses.txt in the user's personal folder and replaces any earlier file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;

namespace Calvirix.Hipaa.Data
{
    public static class AttributeTest1
    {
        public static void GetAllHpDataTypesForTesting()
        {
            Dictionary<string, HpRecordDef> test = new Dictionary<string, HpRecordDef>();
            Type[] allTypes = typeof(HpRecordAttribute).Assembly.GetTypes();
            foreach (Type t in allTypes)
            {
                test.Add(t.FullName, HpRecordDef.GetAllHpRecordDef(t));
            }

            StringBuilder sb = new StringBuilder();
            foreach (string classname in test.Keys)
            {
                HpRecordDef hrd = test[classname];
                sb.Append(classname + Environment.NewLine);
                foreach (string field in hrd.Fields)
                {
                    HpFieldDef hfd = hrd[field];
                    // ListOf, String, NullableInt and the other known kinds are skipped; a bool?
                    // property, for example, is Unknown and its Nullable type is not in the
                    // assembly, so it gets listed.
                    if (hfd.Kind == AttributeDataKind.Unknown)
                    {
                        if (!test.ContainsKey(hfd.TypeFullName))
                        {
                            sb.Append("\t" + hfd.FieldName + ", " + hfd.TypeFullName + Environment.NewLine);
                        }
                    }
                }
            }
            string filename = System.IO.Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    "AllHipaaClasses.txt"
                );
            System.IO.File.WriteAllText(filename, sb.ToString());
        }


    }
}
