using System.Collections.Generic;

namespace Calvirix.Edi.GenLib
{
    /// <summary>
    /// EDI Data Element, Segment, Loop and Transaction data item.
    /// </summary>
    public class EdiDataItem
    {
        /// <summary>
        /// Name of a Data Element, Segment, Loop or Transaction
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Required as true or optional as false.
        /// </summary>
        public bool Required { get; set; }
        /// <summary>
        /// Repeat n times. zero (0) as many times as you want. 
        /// </summary>
        public int Repeat { get; set; }

        /// <summary>
        /// Include if Required is false.
        /// </summary>
        public bool Include { get; set; }

        /// <summary>
        /// Optional IDs collection.
        /// </summary>
        public List<string> IDs { get; set; }
    }
}
