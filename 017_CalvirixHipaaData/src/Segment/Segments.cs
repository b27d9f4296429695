using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.Segment
{
    public class Segments
    {
        /// <summary>
        /// Read Nd2 segment on this root, create the class T.
        /// Exception thrown on EDI file failed, root node may null.
        /// </summary>
        public static List<T> Read<T>(clsNodeD ndRoot, string ESegmentName, string SegmentName, Func<clsNodeD, T> CreateClass)
        {
            List<T> lst = new List<T>();
            // The outer segment is located first; when it is absent the result is an empty list
            // rather than null.
            clsNodeD nd = CUtil.LocateESegment(ndRoot, ESegmentName);
            if(nd != null)
            {
                List<clsNodeD> Lst = CUtil.LocateSegments(nd, SegmentName);
                foreach(clsNodeD nd2 in Lst)
                {
                    // The factory runs once per matching segment in the order the segments were
                    // found.
                    lst.Add( CreateClass(nd2) );
                }
            }
            return lst;
        }

        /// <summary>
        /// Read Nd2 segment on this root, create the class T.
        /// Exception thrown on EDI file failed, root node may null.
        /// </summary>
        public static List<T> Read<T>(clsNodeD ndRoot, string SegmentName, Func<clsNodeD, T> CreateClass)
        {
            List<T> lst = new List<T>();
            // Unlike the overload above, this searches the root itself with no outer segment step.
            List<clsNodeD> Lst = CUtil.LocateSegments(ndRoot, SegmentName);
            foreach (clsNodeD nd2 in Lst)
            {
                lst.Add(CreateClass(nd2));
            }

            return lst;
        }

        /// <summary>
        /// Read one segment on this root, if not found this segment, return null.
        /// Exception thrown on EDI file failed, root node may null.
        /// </summary>
        public static T ReadOne<T>(clsNodeD ndRoot, string SegmentName, Func<clsNodeD, T> CreateClass)
        {
            // When the segment is absent the result is default(T), which is null for the segment
            // classes.
            T t = default(T);
            clsNodeD nd = CUtil.LocateSegment(ndRoot, SegmentName);
            if (nd != null)
            {
                t = CreateClass(nd);
            }

            return t;
        }

        public static string ListToString<T>(List<T> Segments)
        {
            // Starting with null means an empty list returns null, not an empty string.
            string s = null;
            foreach (T seg in Segments)
            {
                if (s != null)
                {
                    // Segments are separated by "--" without spaces, and the separator is added
                    // only before the second and later items.
                    s += "--";
                }

                // A null item throws here because ToString is called on it.
                s += seg.ToString();
            }
            return s;
        }
    }
}
