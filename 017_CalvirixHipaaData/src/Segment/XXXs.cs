/*
 * Collects one default-constructed T for each node in the list, so the item count matches the node
 * count, and a null list gives an empty collection. T needs a public parameterless constructor.
 */
using Calvirix.Edi.Bin;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.Segment
{
    /// <summary>
    /// Generic Segment Class
    /// </summary>
    public class XXXs<T> where T : new()
    {
        private List<T> _Segments = new List<T>();

        public XXXs(List<clsNodeD> Nodes)
        {
            if (Nodes != null)
            {
                foreach (clsNodeD nd in Nodes)
                {
                    _Segments.Add(new T());
                }
            }
        }
    }
}
