/*
 * Data classes for definitions read from an SEF schema: a transaction set with its raw definition
 * text and parsed node tree, segments and composites as ordered element lists, and the element
 * entries themselves.
 */
using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin.SEF;

namespace Calvirix.Edi.Bin
{
    public class SefTS
    {
        public string Name { get; set; }
        public string DefString { get; set; }
        public NodeS Root { get; set; }

        /// <summary>
        /// Parsing is delegated to SefSet.ParseTransactionSet, which receives this whole object.
        /// </summary>
        public void Parse()
        {
            SefSet.ParseTransactionSet(this);
        }
    }

    public class SefSegment
    {
        public int ordinal { get; set; }
        public List<SefDataElement> DatatElements { get; set; }
        public string Syntax { get; set; }
        public List<string> Masks { get; set; }

        public SefSegment()
        {
            DatatElements = new List<SefDataElement>();
            Masks = new List<string>();
            Syntax = "";
        }
    }

    public class SefDataElement
    {
        public DEkind Kind { get; set; }
        public string DeNumber { get; set; }
        public Usage DeUsage { get; set; }
        public EdiDataType Type { get; set; }           // type
        public int Decimal { get; set; }                // Decimal
        public int Ordinal { get; set; }                // DE position within Segment
        public int Min { get; set; }                    // min length
        public int Max { get; set; }                    // Max length
        public int Count { get; set; }                  // Repeat count
        public UserRequirementKind UserRequirement { get; set; }     // BRD must0/must1/not used

        /// <summary>
        /// A Min or Max of -1 means the schema gave no length; HipaaSchema.sefDef2DeDef then uses
        /// the standard lengths from DeStdDef. Count starts at 1 and usage starts as optional.
        /// </summary>
        public SefDataElement()
        {
            Kind = DEkind.Normal;
            DeNumber = "";
            DeUsage = Usage.IsOptional;
            Type = EdiDataType.Unknown;
            Ordinal = -1;
            Min = -1;
            Max = -1;
            Count = 1;
            UserRequirement = UserRequirementKind.Default;
        }
    }

    public class SefComposite
    {
        public List<SefDataElement> DatatElements { get; set; }
        public string Syntax { get; set; }

        public SefComposite()
        {
            DatatElements = new List<SefDataElement>();
            Syntax = "";
        }
    }
}
