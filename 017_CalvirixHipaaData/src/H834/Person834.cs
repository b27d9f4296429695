/*
 * Extends USPerson with contact data read from the same loop node. It also offers helpers that
 * parse an optional single loop or every matching loop into Person834 objects.
 */
using Calvirix.Edi.Bin;
using System.Collections.Generic;
using Calvirix.Hipaa.Data.Segment;

namespace Calvirix.Hipaa.Data.H834
{
    public class Person834
        : USPerson
    {
        public USContact Contacts { get; private set; }

        public Person834(clsNodeD ndRoot)
            : base(ndRoot)
        {
            Contacts = new USContact(ndRoot);

        }

        /// <summary>
        /// Returns null when the root or the named loop is missing. C834.AddEntity treats that null
        /// as "entity absent".
        /// </summary>
        public static Person834 ParseEntity(clsNodeD ndRoot, string LoopName)
        {
            if (ndRoot == null)
                return null;

            var nd = CUtil.FindNode(ndRoot, LoopName);
            if (nd == null)
                return null;
            return new Person834(nd);
        }

        /// <summary>
        /// Returns an empty list, never null, when no loop matches.
        /// </summary>
        public static List<Person834> ParseMultiple(clsNodeD ndRoot, string LoopName)
        {
            var result = new List<Person834>();

            foreach (var nd in CUtil.FindNodes(ndRoot, LoopName))
            {
                var e = new Person834(nd);
                result.Add(e);
            }
            return result;
        }

    }
}
