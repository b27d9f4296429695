using Calvirix.Edi.Bin;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.Segment
{
    /// <summary>
    /// Date Time Period, Or Multiple DTPs, since the data could be multiple, the name is trailing 's'
    /// </summary>
    public class DTPs
    {
        public List<DTP> DTPSegments { get; set; } = new List<DTP>();

        /// <summary>
        /// A null list leaves DTPSegments empty rather than throwing.
        /// </summary>
        public DTPs(List<clsNodeD> Nodes)
        {
            if (Nodes == null) return;
            foreach (clsNodeD nd in Nodes)
            {
                DTPSegments.Add(DTP.Create(nd));
            }
        }

        public override string ToString()
        {
            string buf = null;
            foreach (DTP dtp in DTPSegments)
            {
                if (buf != null) buf += ", ";

                // Each entry shows its qualifier and the MM/dd/yyyy form, with entries separated
                // by commas.
                buf += "(" + dtp.Qualifier + ": " + dtp.ToString("D") + ")";
            }

            return buf;
        }
    }
}
