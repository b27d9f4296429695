/*
 * Holds one CRC condition segment: a category, a yes/no indicator and up to five condition codes
 * from elements 3 through 7. Instances come only from Create.
 */
using Calvirix.Edi.Bin;
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.Segment
{
    public class CRC : GenericSegment
    {
        public string Category { get; private set; }
        public string YesNo { get; private set; }
        public List<string> ConditionCodes { get; private set; }

        public static CRC Create(clsNodeD nd)
        {
            return new CRC(nd);
        }

        private CRC(clsNodeD nd) : base(nd)
        {
            // Category starts empty so it is non-null even for a null node. YesNo and
            // ConditionCodes are then left null.
            Category = "";
            if (nd != null)
            {
                Category = CUtil.GetDE(nd, 1);
                YesNo = CUtil.GetDE(nd, 2);
                //Condition Indicator
                ConditionCodes = new List<string>();
                // Codes are read in order and collection stops at the first empty element, so
                // codes after a gap are not kept.
                for (int i = 0; i < 5; ++i)
                {
                    string code = CUtil.GetDE(nd, 3 + i);
                    if (String.IsNullOrEmpty(code)) break;

                    ConditionCodes.Add(code);
                }
            }
        }
    }
}
