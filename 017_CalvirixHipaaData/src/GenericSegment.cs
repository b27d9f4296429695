using System.Collections.Generic;
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data
{
    /// <summary>
    /// A parsed segment's raw elements; DataElement[0] is the segment ID, empty for a null node.
    /// </summary>
    public class GenericSegment
    {
        public List<string> DataElement { get; private set; }

        public GenericSegment(clsNodeD nd)
        {
            DataElement = nd?.DataElements != null ? new List<string>(nd.DataElements) : new List<string>();
        }

        /// <summary>
        /// Element nDE, null when the segment has none.
        /// </summary>
        public string this[int nDE]
        {
            get { return nDE < DataElement.Count ? DataElement[nDE] : null; }
        }

        protected static decimal? S2Decimal(string s)
        {
            decimal d;
            return decimal.TryParse(s, out d) ? d : (decimal?)null;
        }
    }
}
