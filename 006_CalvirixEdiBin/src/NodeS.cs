using System.Collections.Generic;

namespace Calvirix.Edi.Bin
{
    /// <summary>
    /// Node of a transaction set schema tree. Defaults are optional usage, one repeat, ordinal 0
    /// and mask 0.
    /// </summary>
    public class NodeS
    {
        #region in - toBin2

        public string Name { get; set; }                // Grub_Name, name or TS name
        public int Ordinal { get; set; }                // Ordinal value
        public Usage NodeUsage { get; set; }            // Usage: required, optional, not used
        public int Repeat { get; set; }                 // Repeat count
        public UserRequirementKind UserRequirement { get; set; }    // BRD must0/must1/not used

        #endregion in - toBin2

        #region in-out - toBin2
        /// <summary>
        /// Read and also written back, unlike the fields above, which are only read.
        /// </summary>
        public int Mask { get; set; }                   // Mask info
        #endregion in-out - toBin2

        public List<NodeS> Nodes { get; set; }

        public NodeS(string s)
        {
            Name = s;
            Ordinal = 0;
            Repeat = 1;
            NodeUsage = Usage.IsOptional;
            Nodes = new List<NodeS>();
            UserRequirement = UserRequirementKind.Default;
            Mask = 0;
        }
    }

}
