using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Calvirix.Edi.Bin
{
    /*----------------------------------------------------
     * def X12()
        X = {P:Specified DE,
             C:Composite item, 
             O:Optional in Repeat Item,
             X:Not used in component DE，
             R:Required in repeating or component DE}
        Z = {M:Mandatory, S: Situation}
        A = {Request data, answer data}
        formula = X|Z|A
            A = {Attachment or disposition}
        Valid = {formula}
        if Data is invalid, the data is alway N

        def Non_X12()
        Request:
            R -->Mandatory
            O -->Relational optional''
            S -->Situational optional
            N = Not used
        Answer:
            R|S|O..R data is always required in answer
            N = Not used
    ------------------------------------------------------*/
    /*--------------------------------------------------
     * Summary:
     * DataItem ::= Simple(string) | Composite(List<>) | RepeatingItem(List<>) | null
     * CDE | RDE | Simple
     -------------------------------------------------------*/
    public class SubDataElement
    {
        public int NthSubDE { get; set; }
        public string Value { get; private set; }
        public string Schema { get; private set; }
        public DataItem  SubData { get; set; }

        /// <summary>
        /// A null value is stored as "". SubData always gets a DataItem, even for components
        /// missing from the data.
        /// </summary>
        internal SubDataElement(int nth, string s, string schema, string sUsage)
        {
            this.NthSubDE = nth;
            this.Value = (s == null) ? "" : s;
            this.Schema = schema;
            this.SubData = new DataItem(schema, sUsage);
        }
    }

    public class CDE
    {
        public DEkind Kind { get; private set; }
        public int NthDE { get; set; }  
        public string Value { get; private set; }
        public List<string> Values { get; private set; }  
        public List<string> Schema { get; private set; }
        public List<SubDataElement> SubDEs { get; private set; }
        public DataItem DeData { get; set; }

        /// <summary>
        /// schema[0] describes the element itself. In a composite, schema[i] describes component i,
        /// so schema must hold at least one entry.
        /// </summary>
        internal CDE(int nth, string s, char cCD, char cRD, DEkind kind, List<string> schema, string sDeUsage)
        {
            this.NthDE = nth;
            this.Value = (s == null) ? "" : s;
            this.Kind = kind;
            this.Schema = schema;
            this.SubDEs = null;
            this.DeData = new DataItem(schema[0], sDeUsage);
            string[] sa = null;

            switch (kind)
            {
                case DEkind.Normal:
                    this.Values = null;
                    break;

                //Sample: "S"
                //Sample: "R-S:S:O"
                case DEkind.Component: //---comp
                    // Usage parts are ':' separated. Part 0 belongs to the element and part i to
                    // component i. Missing parts give "".
                    sa = sDeUsage.Split(':');//"A-S:S:O-S-S"
                    this.Values = new List<string>();
                    this.Values.AddRange(this.Value.Split(cCD));                    
                    this.SubDEs = new List<SubDataElement>();
                    // One SubDataElement per schema component, even when the data is shorter.
                    // Example: value "A:B" with 4 schema entries gives components "A", "B" and "".
                    for (int i = 1; i < this.Schema.Count; i++)
                    {
                        string ss = (i - 1 < Values.Count) ? Values[i - 1]:"";
                        string sUsage = (i < sa.Length) ? sa[i] : "";
                        this.SubDEs.Add(new SubDataElement(i, ss, schema[i], sUsage));
                    }
                    break;

                case DEkind.Repeating:
                    sa = sDeUsage.Split(':'); //"R-S:S:O-S-S"
                    this.Values = new List<string>();
                    // The first repetition stays as Values[0]. Only the later ones become SubDEs,
                    // numbered from 2 and always marked "O" with the element's own schema.
                    this.Values.AddRange(this.Value.Split(cRD));                    
                    this.SubDEs = new List<SubDataElement>();
                    for (int i = 1; i < this.Values.Count; i++)
                    {                        
                        this.SubDEs.Add(new SubDataElement(i+1, Values[i], schema[0], "O"));
                    }                 
                    break;
            }
        }

        /// <summary>
        /// For plain elements. Unlike the other constructor, it rejects a null value instead of
        /// storing "".
        /// </summary>
        internal CDE(int nth, string s, List<string> schema, string sDeUsage)
        {
            this.Kind = DEkind.Normal;
            this.NthDE = nth;
            this.DeData = new DataItem(schema[0], sDeUsage);
            this.Schema = schema;
            if (s == null)
                throw new Exception("CDE value is null.");
            else
                this.Value = s;
            this.Values = null;
        }
    }
}
