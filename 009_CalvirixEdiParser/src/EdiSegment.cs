/*
 * Splits one segment string on the file's element delimiter, taking element 0 as ID; the indexer
 * returns an empty string for an index past the last element.
 */
using System;

namespace Calvirix.Edi.Parser
{
    public class EdiSegment
    {
        public String ID   { get; set; }
        public String[] DataElement { get; set; }
        public int NthSegment { get; set; } // Nth segment in the original file.
        public string this[int index]
        {
            get
            {
                if (index < DataElement.Length) return DataElement[index];
                return "";
            }
        }

        public EdiSegment(string s, EdiFile edi)
        {
            DataElement = s.Split(edi.DeDelimiter);
            ID = DataElement[0];
        }
    }
}
