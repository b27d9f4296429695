/*
 * Declares one EdiSegment subclass for each of nineteen distinct segment identifiers. Each class
 * is a flat record of data-element properties, and each property is tagged with a DEOrder position
 * and a DENumber string. Both constructors of every class call the matching base constructor, the
 * parameterless one or the one taking an EdiDataItem, and then write the class's fixed SegmentID.
 * A static Definition dictionary is produced once per class by passing that class's own type to
 * EdiSegment.BuildDefinition. Build forwards the instance to the base class's generic Build, with
 * the concrete class as the type argument.
 */
namespace Calvirix.Edi.GenLib
{
    using System.Collections.Generic;
    using static Calvirix.Edi.GenLib.EdiSegment;

    /// <summary>
    /// SegmentPAT holds nine elements, DE_1 through DE_9, with each DEOrder value matching its
    /// property suffix. All of them are strings except DE_8, which is a nullable decimal, so an
    /// absent value stays null instead of reading as 0.
    /// </summary>
    public class SegmentPAT : EdiSegment
    {
        [DEOrder(1)]
        [DENumber("1069")]
        public string DE_1 { get; set; }

        [DEOrder(2)]
        [DENumber("1384")]
        public string DE_2 { get; set; }

        [DEOrder(3)]
        [DENumber("584")]
        public string DE_3 { get; set; }

        [DEOrder(4)]
        [DENumber("1220")]
        public string DE_4 { get; set; }

        [DEOrder(5)]
        [DENumber("1250")]
        public string DE_5 { get; set; }

        [DEOrder(6)]
        [DENumber("1251")]
        public string DE_6 { get; set; }

        [DEOrder(7)]
        [DENumber("355")]
        public string DE_7 { get; set; }

        [DEOrder(8)]
        [DENumber("81")]
        public decimal? DE_8 { get; set; }

        [DEOrder(9)]
        [DENumber("1073")]
        public string DE_9 { get; set; }

        /// <summary>
        /// Used when no EdiDataItem is supplied. SegmentID is written after the base constructor
        /// body has run, so this literal is the last value assigned during construction.
        /// </summary>
        public SegmentPAT() : base()
        {
            this.SegmentID = "PAT";
        }

        /// <summary>
        /// DataItem goes to the base constructor first, and SegmentID is set only after that
        /// returns. The identifier written here is therefore the same literal whatever DataItem
        /// contains.
        /// </summary>
        public SegmentPAT(EdiDataItem DataItem) : base(DataItem)
        {
            this.SegmentID = "PAT";
        }

        /// <summary>
        /// This runs once per class, when its static initialization happens, and every SegmentPAT
        /// instance shares the result. Being internal, it can be read only from code in this
        /// assembly.
        /// </summary>
        internal static Dictionary<string, EdiDataDefinition> Definition { get; } = EdiSegment.BuildDefinition(typeof(SegmentPAT));

        /// <inheritdoc/>
        public override string Build()
        {
            // Passes SegmentPAT as the type argument along with this instance, so the generic base
            // method receives the concrete type rather than EdiSegment.
            return this.Build<SegmentPAT>(this);
        }
    }

    /// <summary>
    /// SegmentDMG carries eleven elements. DE_5 is a CompositeC056 object rather than a scalar,
    /// DE_9 is a nullable decimal, and the remaining nine are strings.
    /// </summary>
    public class SegmentDMG : EdiSegment
    {
        [DEOrder(1)]
        [DENumber("1250")]
        public string DE_1 { get; set; }

        [DEOrder(2)]
        [DENumber("1251")]
        public string DE_2 { get; set; }

        [DEOrder(3)]
        [DENumber("1068")]
        public string DE_3 { get; set; }

        [DEOrder(4)]
        [DENumber("1067")]
        public string DE_4 { get; set; }

        /// <summary>
        /// The two-argument DEOrder form with a second value of 0 appears here and on every
        /// composite-typed property in these classes. Scalar properties use only the
        /// single-argument form, so a new composite element should follow this pattern.
        /// </summary>
        [DEOrder(5, 0)]
        [DENumber("C056")]
        public CompositeC056 DE_5 { get; set; }

        [DEOrder(6)]
        [DENumber("1066")]
        public string DE_6 { get; set; }

        [DEOrder(7)]
        [DENumber("26")]
        public string DE_7 { get; set; }

        [DEOrder(8)]
        [DENumber("659")]
        public string DE_8 { get; set; }

        [DEOrder(9)]
        [DENumber("380")]
        public decimal? DE_9 { get; set; }

        [DEOrder(10)]
        [DENumber("1270")]
        public string DE_10 { get; set; }

        [DEOrder(11)]
        [DENumber("1271")]
        public string DE_11 { get; set; }

        public SegmentDMG() : base()
        {
            this.SegmentID = "DMG";
        }

        public SegmentDMG(EdiDataItem DataItem) : base(DataItem)
        {
            this.SegmentID = "DMG";
        }

        /// <summary>
        /// Each segment class declares its own static Definition. SegmentDMG.Definition and
        /// SegmentPAT.Definition are separate dictionaries, even though both come from the same
        /// base method.
        /// </summary>
        internal static Dictionary<string, EdiDataDefinition> Definition { get; } = EdiSegment.BuildDefinition(typeof(SegmentDMG));

        /// <inheritdoc/>
        public override string Build()
        {
            // Because this is an override, a call to Build through an EdiSegment reference still
            // reaches this typed call with SegmentDMG.
            return this.Build<SegmentDMG>(this);
        }
    }

    /// <summary>
    /// SegmentCLM has twenty elements. DE_2 is a nullable decimal, DE_5 and DE_11 are composites of
    /// two different types, CompositeC023 and CompositeC024, and the other seventeen are strings.
    /// </summary>
    public class SegmentCLM : EdiSegment
    {
        [DEOrder(1)]
        [DENumber("1028")]
        public string DE_1 { get; set; }

        [DEOrder(2)]
        [DENumber("782")]
        public decimal? DE_2 { get; set; }

        [DEOrder(3)]
        [DENumber("1032")]
        public string DE_3 { get; set; }

        [DEOrder(4)]
        [DENumber("1343")]
        public string DE_4 { get; set; }

        [DEOrder(5, 0)]
        [DENumber("C023")]
        public CompositeC023 DE_5 { get; set; }

        /// <summary>
        /// DENumber "1073" is used at orders 6, 8, 13, 15 and 18, so the DENumber alone does not
        /// pick out one property. Only DEOrder and the property name are distinct for these five
        /// slots.
        /// </summary>
        [DEOrder(6)]
        [DENumber("1073")]
        public string DE_6 { get; set; }

        [DEOrder(7)]
        [DENumber("1359")]
        public string DE_7 { get; set; }

        [DEOrder(8)]
        [DENumber("1073")]
        public string DE_8 { get; set; }

        [DEOrder(9)]
        [DENumber("1363")]
        public string DE_9 { get; set; }

        [DEOrder(10)]
        [DENumber("1351")]
        public string DE_10 { get; set; }

        [DEOrder(11, 0)]
        [DENumber("C024")]
        public CompositeC024 DE_11 { get; set; }

        [DEOrder(12)]
        [DENumber("1366")]
        public string DE_12 { get; set; }

        [DEOrder(13)]
        [DENumber("1073")]
        public string DE_13 { get; set; }

        [DEOrder(14)]
        [DENumber("1338")]
        public string DE_14 { get; set; }

        [DEOrder(15)]
        [DENumber("1073")]
        public string DE_15 { get; set; }

        [DEOrder(16)]
        [DENumber("1360")]
        public string DE_16 { get; set; }

        [DEOrder(17)]
        [DENumber("1029")]
        public string DE_17 { get; set; }

        [DEOrder(18)]
        [DENumber("1073")]
        public string DE_18 { get; set; }

        [DEOrder(19)]
        [DENumber("1383")]
        public string DE_19 { get; set; }

        [DEOrder(20)]
        [DENumber("1514")]
        public string DE_20 { get; set; }

        public SegmentCLM() : base()
        {
            this.SegmentID = "CLM";
        }

        public SegmentCLM(EdiDataItem DataItem) : base(DataItem)
        {
            this.SegmentID = "CLM";
        }

        internal static Dictionary<string, EdiDataDefinition> Definition { get; } = EdiSegment.BuildDefinition(typeof(SegmentCLM));

        /// <inheritdoc/>
        public override string Build()
        {
            return this.Build<SegmentCLM>(this);
        }
    }

    /// <summary>
    /// SegmentDTP is a three-string record, DE_1 to DE_3, with no numeric or composite members.
    /// </summary>
    public class SegmentDTP : EdiSegment
    {
        [DEOrder(1)]
        [DENumber("374")]
        public string DE_1 { get; set; }

        [DEOrder(2)]
        [DENumber("1250")]
        public string DE_2 { get; set; }

        [DEOrder(3)]
        [DENumber("1251")]
        public string DE_3 { get; set; }

        public SegmentDTP() : base()
        {
            this.SegmentID = "DTP";
        }

        public SegmentDTP(EdiDataItem DataItem) : base(DataItem)
        {
            this.SegmentID = "DTP";
        }

        internal static Dictionary<string, EdiDataDefinition> Definition { get; } = EdiSegment.BuildDefinition(typeof(SegmentDTP));

        /// <inheritdoc/>
        public override string Build()
        {
            return this.Build<SegmentDTP>(this);
        }
    }

    /// <summary>
    /// SegmentPWK has nine elements. DE_3 is a nullable int, DE_8 is a CompositeC002, and the other
    /// seven are strings.
    /// </summary>
    public class SegmentPWK : EdiSegment
    {
        [DEOrder(1)]
        [DENumber("755")]
        public string DE_1 { get; set; }

        [DEOrder(2)]
        [DENumber("756")]
        public string DE_2 { get; set; }

        /// <summary>
        /// This is a nullable int rather than a decimal, so a fractional value cannot be stored
        /// here, while null stays available for an absent element.
        /// </summary>
        [DEOrder(3)]
        [DENumber("757")]
        public int? DE_3 { get; set; }

        [DEOrder(4)]
        [DENumber("98")]
        public string DE_4 { get; set; }

        [DEOrder(5)]
        [DENumber("66")]
        public string DE_5 { get; set; }

        [DEOrder(6)]
        [DENumber("67")]
        public string DE_6 { get; set; }

        [DEOrder(7)]
        [DENumber("352")]
        public string DE_7 { get; set; }

        [DEOrder(8, 0)]
        [DENumber("C002")]
        public CompositeC002 DE_8 { get; set; }

        [DEOrder(9)]
        [DENumber("1525")]
        public string DE_9 { get; set; }

        public SegmentPWK() : base()
        {
            this.SegmentID = "PWK";
        }

        public SegmentPWK(EdiDataItem DataItem) : base(DataItem)
        {
            this.SegmentID = "PWK";
        }

        internal static Dictionary<string, EdiDataDefinition> Definition { get; } = EdiSegment.BuildDefinition(typeof(SegmentPWK));

        /// <inheritdoc/>
        public override string Build()
        {
            return this.Build<SegmentPWK>(this);
        }
    }

    /// <summary>
    /// SegmentCN1 holds six elements. Three of them are nullable decimals, at DE_2, DE_3 and DE_5,
    /// interleaved with strings at DE_1, DE_4 and DE_6.
    /// </summary>
    public class SegmentCN1 : EdiSegment
    {
        [DEOrder(1)]
        [DENumber("1166")]
        public string DE_1 { get; set; }

        [DEOrder(2)]
        [DENumber("782")]
        public decimal? DE_2 { get; set; }

        [DEOrder(3)]
        [DENumber("332")]
        public decimal? DE_3 { get; set; }

        [DEOrder(4)]
        [DENumber("127")]
        public string DE_4 { get; set; }

        [DEOrder(5)]
        [DENumber("338")]
        public decimal? DE_5 { get; set; }

        [DEOrder(6)]
        [DENumber("799")]
        public string DE_6 { get; set; }

        public SegmentCN1() : base()
        {
            this.SegmentID = "CN1";
        }

        public SegmentCN1(EdiDataItem DataItem) : base(DataItem)
        {
            this.SegmentID = "CN1";
        }

        internal static Dictionary<string, EdiDataDefinition> Definition { get; } = EdiSegment.BuildDefinition(typeof(SegmentCN1));

        /// <inheritdoc/>
        public override string Build()
        {
            return this.Build<SegmentCN1>(this);
        }
    }

    /// <summary>
    /// SegmentAMT puts a leading string and a nullable decimal at DE_2 ahead of a final string at
    /// DE_3.
    /// </summary>
    public class SegmentAMT : EdiSegment
    {
        [DEOrder(1)]
        [DENumber("522")]
        public string DE_1 { get; set; }

        [DEOrder(2)]
        [DENumber("782")]
        public decimal? DE_2 { get; set; }

        [DEOrder(3)]
        [DENumber("478")]
        public string DE_3 { get; set; }

        public SegmentAMT() : base()
        {
            this.SegmentID = "AMT";
        }

        public SegmentAMT(EdiDataItem DataItem) : base(DataItem)
        {
            this.SegmentID = "AMT";
        }

        internal static Dictionary<string, EdiDataDefinition> Definition { get; } = EdiSegment.BuildDefinition(typeof(SegmentAMT));

        /// <inheritdoc/>
        public override string Build()
        {
            return this.Build<SegmentAMT>(this);
        }
    }

    /// <summary>
    /// SegmentK3 has two strings followed by a CompositeC001 in third position, which is the only
    /// composite in this class.
    /// </summary>
    public class SegmentK3 : EdiSegment
    {
        [DEOrder(1)]
        [DENumber("449")]
        public string DE_1 { get; set; }

        [DEOrder(2)]
        [DENumber("1333")]
        public string DE_2 { get; set; }

        [DEOrder(3, 0)]
        [DENumber("C001")]
        public CompositeC001 DE_3 { get; set; }

        public SegmentK3() : base()
        {
            this.SegmentID = "K3";
        }

        public SegmentK3(EdiDataItem DataItem) : base(DataItem)
        {
            this.SegmentID = "K3";
        }

        internal static Dictionary<string, EdiDataDefinition> Definition { get; } = EdiSegment.BuildDefinition(typeof(SegmentK3));

        /// <inheritdoc/>
        public override string Build()
        {
            return this.Build<SegmentK3>(this);
        }
    }

    /// <summary>
    /// SegmentNTE is the only class here with exactly two elements, both strings.
    /// </summary>
    public class SegmentNTE : EdiSegment
    {
        [DEOrder(1)]
        [DENumber("363")]
        public string DE_1 { get; set; }

        [DEOrder(2)]
        [DENumber("352")]
        public string DE_2 { get; set; }

        public SegmentNTE() : base()
        {
            this.SegmentID = "NTE";
        }

        public SegmentNTE(EdiDataItem DataItem) : base(DataItem)
        {
            this.SegmentID = "NTE";
        }

        internal static Dictionary<string, EdiDataDefinition> Definition { get; } = EdiSegment.BuildDefinition(typeof(SegmentNTE));

        /// <inheritdoc/>
        public override string Build()
        {
            return this.Build<SegmentNTE>(this);
        }
    }

    /// <summary>
    /// SegmentCR1 holds ten elements, with nullable decimals at DE_2 and DE_6. Three DENumber
    /// values each occur twice: "355" at orders 1 and 5, "166" at 7 and 8, and "352" at 9 and 10.
    /// </summary>
    public class SegmentCR1 : EdiSegment
    {
        [DEOrder(1)]
        [DENumber("355")]
        public string DE_1 { get; set; }

        [DEOrder(2)]
        [DENumber("81")]
        public decimal? DE_2 { get; set; }

        [DEOrder(3)]
        [DENumber("1316")]
        public string DE_3 { get; set; }

        [DEOrder(4)]
        [DENumber("1317")]
        public string DE_4 { get; set; }

        [DEOrder(5)]
        [DENumber("355")]
        public string DE_5 { get; set; }

        [DEOrder(6)]
        [DENumber("380")]
        public decimal? DE_6 { get; set; }

        [DEOrder(7)]
        [DENumber("166")]
        public string DE_7 { get; set; }

        [DEOrder(8)]
        [DENumber("166")]
        public string DE_8 { get; set; }

        [DEOrder(9)]
        [DENumber("352")]
        public string DE_9 { get; set; }

        [DEOrder(10)]
        [DENumber("352")]
        public string DE_10 { get; set; }

        public SegmentCR1() : base()
        {
            this.SegmentID = "CR1";
        }

        public SegmentCR1(EdiDataItem DataItem) : base(DataItem)
        {
            this.SegmentID = "CR1";
        }

        internal static Dictionary<string, EdiDataDefinition> Definition { get; } = EdiSegment.BuildDefinition(typeof(SegmentCR1));

        /// <inheritdoc/>
        public override string Build()
        {
            return this.Build<SegmentCR1>(this);
        }
    }

    /// <summary>
    /// SegmentCR2 has twelve elements and opens with a nullable int at DE_1. DE_2, DE_6 and DE_7
    /// are nullable decimals, and all the others are strings.
    /// </summary>
    public class SegmentCR2 : EdiSegment
    {
        [DEOrder(1)]
        [DENumber("609")]
        public int? DE_1 { get; set; }

        [DEOrder(2)]
        [DENumber("380")]
        public decimal? DE_2 { get; set; }

        /// <summary>
        /// "1367" is shared by DE_3 and DE_4, "352" by DE_10 and DE_11, "1073" by DE_9 and DE_12,
        /// and "380" by DE_2, DE_6 and DE_7. In this class a DENumber can name more than one slot,
        /// and the types of those slots match within each repeated number.
        /// </summary>
        [DEOrder(3)]
        [DENumber("1367")]
        public string DE_3 { get; set; }

        [DEOrder(4)]
        [DENumber("1367")]
        public string DE_4 { get; set; }

        [DEOrder(5)]
        [DENumber("355")]
        public string DE_5 { get; set; }

        [DEOrder(6)]
        [DENumber("380")]
        public decimal? DE_6 { get; set; }

        [DEOrder(7)]
        [DENumber("380")]
        public decimal? DE_7 { get; set; }

        [DEOrder(8)]
        [DENumber("1342")]
        public string DE_8 { get; set; }

        [DEOrder(9)]
        [DENumber("1073")]
        public string DE_9 { get; set; }

        [DEOrder(10)]
        [DENumber("352")]
        public string DE_10 { get; set; }

        [DEOrder(11)]
        [DENumber("352")]
        public string DE_11 { get; set; }

        [DEOrder(12)]
        [DENumber("1073")]
        public string DE_12 { get; set; }

        public SegmentCR2() : base()
        {
            this.SegmentID = "CR2";
        }

        public SegmentCR2(EdiDataItem DataItem) : base(DataItem)
        {
            this.SegmentID = "CR2";
        }

        internal static Dictionary<string, EdiDataDefinition> Definition { get; } = EdiSegment.BuildDefinition(typeof(SegmentCR2));

        /// <inheritdoc/>
        public override string Build()
        {
            return this.Build<SegmentCR2>(this);
        }
    }

    /// <summary>
    /// SegmentCRC has seven strings. DE_3 to DE_7 all carry DENumber "1321", so these five
    /// consecutive slots share one element number and differ only by DEOrder.
    /// </summary>
    public class SegmentCRC : EdiSegment
    {
        [DEOrder(1)]
        [DENumber("1136")]
        public string DE_1 { get; set; }

        [DEOrder(2)]
        [DENumber("1073")]
        public string DE_2 { get; set; }

        [DEOrder(3)]
        [DENumber("1321")]
        public string DE_3 { get; set; }

        [DEOrder(4)]
        [DENumber("1321")]
        public string DE_4 { get; set; }

        [DEOrder(5)]
        [DENumber("1321")]
        public string DE_5 { get; set; }

        [DEOrder(6)]
        [DENumber("1321")]
        public string DE_6 { get; set; }

        [DEOrder(7)]
        [DENumber("1321")]
        public string DE_7 { get; set; }

        public SegmentCRC() : base()
        {
            this.SegmentID = "CRC";
        }

        public SegmentCRC(EdiDataItem DataItem) : base(DataItem)
        {
            this.SegmentID = "CRC";
        }

        internal static Dictionary<string, EdiDataDefinition> Definition { get; } = EdiSegment.BuildDefinition(typeof(SegmentCRC));

        /// <inheritdoc/>
        public override string Build()
        {
            return this.Build<SegmentCRC>(this);
        }
    }

    /// <summary>
    /// SegmentHI consists only of twelve CompositeC022 properties, DE_1 to DE_12, each using the
    /// two-argument DEOrder form. All twelve carry the same DENumber "C022", so position is the
    /// only attribute that tells them apart.
    /// </summary>
    public class SegmentHI : EdiSegment
    {
        [DEOrder(1, 0)]
        [DENumber("C022")]
        public CompositeC022 DE_1 { get; set; }

        [DEOrder(2, 0)]
        [DENumber("C022")]
        public CompositeC022 DE_2 { get; set; }

        [DEOrder(3, 0)]
        [DENumber("C022")]
        public CompositeC022 DE_3 { get; set; }

        [DEOrder(4, 0)]
        [DENumber("C022")]
        public CompositeC022 DE_4 { get; set; }

        [DEOrder(5, 0)]
        [DENumber("C022")]
        public CompositeC022 DE_5 { get; set; }

        [DEOrder(6, 0)]
        [DENumber("C022")]
        public CompositeC022 DE_6 { get; set; }

        [DEOrder(7, 0)]
        [DENumber("C022")]
        public CompositeC022 DE_7 { get; set; }

        [DEOrder(8, 0)]
        [DENumber("C022")]
        public CompositeC022 DE_8 { get; set; }

        [DEOrder(9, 0)]
        [DENumber("C022")]
        public CompositeC022 DE_9 { get; set; }

        [DEOrder(10, 0)]
        [DENumber("C022")]
        public CompositeC022 DE_10 { get; set; }

        [DEOrder(11, 0)]
        [DENumber("C022")]
        public CompositeC022 DE_11 { get; set; }

        [DEOrder(12, 0)]
        [DENumber("C022")]
        public CompositeC022 DE_12 { get; set; }

        public SegmentHI() : base()
        {
            this.SegmentID = "HI";
        }

        public SegmentHI(EdiDataItem DataItem) : base(DataItem)
        {
            this.SegmentID = "HI";
        }

        internal static Dictionary<string, EdiDataDefinition> Definition { get; } = EdiSegment.BuildDefinition(typeof(SegmentHI));

        /// <inheritdoc/>
        public override string Build()
        {
            return this.Build<SegmentHI>(this);
        }
    }

    /// <summary>
    /// SegmentHCP has fifteen elements, with nullable decimals at DE_2, DE_3, DE_5, DE_7 and DE_12;
    /// the remaining ten are strings.
    /// </summary>
    public class SegmentHCP : EdiSegment
    {
        [DEOrder(1)]
        [DENumber("1473")]
        public string DE_1 { get; set; }

        /// <summary>
        /// "782" recurs at DE_2, DE_3 and DE_7, "127" at DE_4 and DE_6, and "234" at DE_8 and
        /// DE_10. Reordering any of these needs the DEOrder values and property names kept in step,
        /// because the DENumber does not separate them.
        /// </summary>
        [DEOrder(2)]
        [DENumber("782")]
        public decimal? DE_2 { get; set; }

        [DEOrder(3)]
        [DENumber("782")]
        public decimal? DE_3 { get; set; }

        [DEOrder(4)]
        [DENumber("127")]
        public string DE_4 { get; set; }

        [DEOrder(5)]
        [DENumber("118")]
        public decimal? DE_5 { get; set; }

        [DEOrder(6)]
        [DENumber("127")]
        public string DE_6 { get; set; }

        [DEOrder(7)]
        [DENumber("782")]
        public decimal? DE_7 { get; set; }

        [DEOrder(8)]
        [DENumber("234")]
        public string DE_8 { get; set; }

        [DEOrder(9)]
        [DENumber("235")]
        public string DE_9 { get; set; }

        [DEOrder(10)]
        [DENumber("234")]
        public string DE_10 { get; set; }

        [DEOrder(11)]
        [DENumber("355")]
        public string DE_11 { get; set; }

        [DEOrder(12)]
        [DENumber("380")]
        public decimal? DE_12 { get; set; }

        [DEOrder(13)]
        [DENumber("901")]
        public string DE_13 { get; set; }

        [DEOrder(14)]
        [DENumber("1526")]
        public string DE_14 { get; set; }

        [DEOrder(15)]
        [DENumber("1527")]
        public string DE_15 { get; set; }

        public SegmentHCP() : base()
        {
            this.SegmentID = "HCP";
        }

        public SegmentHCP(EdiDataItem DataItem) : base(DataItem)
        {
            this.SegmentID = "HCP";
        }

        internal static Dictionary<string, EdiDataDefinition> Definition { get; } = EdiSegment.BuildDefinition(typeof(SegmentHCP));

        /// <inheritdoc/>
        public override string Build()
        {
            return this.Build<SegmentHCP>(this);
        }
    }

    /// <summary>
    /// SegmentCAS is one string, DE_1, followed by six repetitions of the same three-element group:
    /// a "1034" string, a "782" nullable decimal and a "380" nullable decimal. Group k, counting
    /// from 1, is DE_(3k-1), DE_(3k) and DE_(3k+1). For example, group 2 is DE_5, DE_6 and DE_7,
    /// and group 6 is DE_17, DE_18 and DE_19.
    /// </summary>
    public class SegmentCAS : EdiSegment
    {
        [DEOrder(1)]
        [DENumber("1033")]
        public string DE_1 { get; set; }

        [DEOrder(2)]
        [DENumber("1034")]
        public string DE_2 { get; set; }

        [DEOrder(3)]
        [DENumber("782")]
        public decimal? DE_3 { get; set; }

        [DEOrder(4)]
        [DENumber("380")]
        public decimal? DE_4 { get; set; }

        [DEOrder(5)]
        [DENumber("1034")]
        public string DE_5 { get; set; }

        [DEOrder(6)]
        [DENumber("782")]
        public decimal? DE_6 { get; set; }

        [DEOrder(7)]
        [DENumber("380")]
        public decimal? DE_7 { get; set; }

        [DEOrder(8)]
        [DENumber("1034")]
        public string DE_8 { get; set; }

        [DEOrder(9)]
        [DENumber("782")]
        public decimal? DE_9 { get; set; }

        [DEOrder(10)]
        [DENumber("380")]
        public decimal? DE_10 { get; set; }

        [DEOrder(11)]
        [DENumber("1034")]
        public string DE_11 { get; set; }

        [DEOrder(12)]
        [DENumber("782")]
        public decimal? DE_12 { get; set; }

        [DEOrder(13)]
        [DENumber("380")]
        public decimal? DE_13 { get; set; }

        [DEOrder(14)]
        [DENumber("1034")]
        public string DE_14 { get; set; }

        [DEOrder(15)]
        [DENumber("782")]
        public decimal? DE_15 { get; set; }

        [DEOrder(16)]
        [DENumber("380")]
        public decimal? DE_16 { get; set; }

        [DEOrder(17)]
        [DENumber("1034")]
        public string DE_17 { get; set; }

        [DEOrder(18)]
        [DENumber("782")]
        public decimal? DE_18 { get; set; }

        [DEOrder(19)]
        [DENumber("380")]
        public decimal? DE_19 { get; set; }

        public SegmentCAS() : base()
        {
            this.SegmentID = "CAS";
        }

        public SegmentCAS(EdiDataItem DataItem) : base(DataItem)
        {
            this.SegmentID = "CAS";
        }

        internal static Dictionary<string, EdiDataDefinition> Definition { get; } = EdiSegment.BuildDefinition(typeof(SegmentCAS));

        /// <inheritdoc/>
        public override string Build()
        {
            return this.Build<SegmentCAS>(this);
        }
    }

    /// <summary>
    /// SegmentOI holds six strings with distinct DENumbers. All six of those numbers also occur in
    /// SegmentCLM, but at different orders: "1032" is first here and third there, and "1383" is
    /// second here and nineteenth there. A shared DENumber therefore does not imply a shared
    /// position across classes.
    /// </summary>
    public class SegmentOI : EdiSegment
    {
        [DEOrder(1)]
        [DENumber("1032")]
        public string DE_1 { get; set; }

        [DEOrder(2)]
        [DENumber("1383")]
        public string DE_2 { get; set; }

        [DEOrder(3)]
        [DENumber("1073")]
        public string DE_3 { get; set; }

        [DEOrder(4)]
        [DENumber("1351")]
        public string DE_4 { get; set; }

        [DEOrder(5)]
        [DENumber("1360")]
        public string DE_5 { get; set; }

        [DEOrder(6)]
        [DENumber("1363")]
        public string DE_6 { get; set; }

        public SegmentOI() : base()
        {
            this.SegmentID = "OI";
        }

        public SegmentOI(EdiDataItem DataItem) : base(DataItem)
        {
            this.SegmentID = "OI";
        }

        internal static Dictionary<string, EdiDataDefinition> Definition { get; } = EdiSegment.BuildDefinition(typeof(SegmentOI));

        /// <inheritdoc/>
        public override string Build()
        {
            return this.Build<SegmentOI>(this);
        }
    }

    /// <summary>
    /// SegmentMOA has nine elements. Nullable decimals at DE_1, DE_2, DE_8 and DE_9 surround five
    /// strings at DE_3 to DE_7, and all five of those strings carry DENumber "127".
    /// </summary>
    public class SegmentMOA : EdiSegment
    {
        [DEOrder(1)]
        [DENumber("954")]
        public decimal? DE_1 { get; set; }

        [DEOrder(2)]
        [DENumber("782")]
        public decimal? DE_2 { get; set; }

        [DEOrder(3)]
        [DENumber("127")]
        public string DE_3 { get; set; }

        [DEOrder(4)]
        [DENumber("127")]
        public string DE_4 { get; set; }

        [DEOrder(5)]
        [DENumber("127")]
        public string DE_5 { get; set; }

        [DEOrder(6)]
        [DENumber("127")]
        public string DE_6 { get; set; }

        [DEOrder(7)]
        [DENumber("127")]
        public string DE_7 { get; set; }

        /// <summary>
        /// "782" appears at DE_2, DE_8 and DE_9, each time on a nullable decimal.
        /// </summary>
        [DEOrder(8)]
        [DENumber("782")]
        public decimal? DE_8 { get; set; }

        [DEOrder(9)]
        [DENumber("782")]
        public decimal? DE_9 { get; set; }

        public SegmentMOA() : base()
        {
            this.SegmentID = "MOA";
        }

        public SegmentMOA(EdiDataItem DataItem) : base(DataItem)
        {
            this.SegmentID = "MOA";
        }

        internal static Dictionary<string, EdiDataDefinition> Definition { get; } = EdiSegment.BuildDefinition(typeof(SegmentMOA));

        /// <inheritdoc/>
        public override string Build()
        {
            return this.Build<SegmentMOA>(this);
        }
    }

    /// <summary>
    /// SegmentLX carries a single element, a nullable int at DE_1, and is the smallest class here.
    /// </summary>
    public class SegmentLX : EdiSegment
    {
        [DEOrder(1)]
        [DENumber("554")]
        public int? DE_1 { get; set; }

        public SegmentLX() : base()
        {
            this.SegmentID = "LX";
        }

        public SegmentLX(EdiDataItem DataItem) : base(DataItem)
        {
            this.SegmentID = "LX";
        }

        internal static Dictionary<string, EdiDataDefinition> Definition { get; } = EdiSegment.BuildDefinition(typeof(SegmentLX));

        /// <inheritdoc/>
        public override string Build()
        {
            return this.Build<SegmentLX>(this);
        }
    }

    /// <summary>
    /// SegmentSV1 is the largest class here, at twenty-one elements. It has composites at DE_1
    /// (CompositeC003) and DE_7 (CompositeC004), nullable decimals at DE_2, DE_4, DE_8 and DE_19,
    /// and fifteen strings.
    /// </summary>
    public class SegmentSV1 : EdiSegment
    {
        /// <summary>
        /// As in SegmentHI, the first element is a composite rather than a scalar, and it uses the
        /// same two-argument DEOrder form as the other composites.
        /// </summary>
        [DEOrder(1, 0)]
        [DENumber("C003")]
        public CompositeC003 DE_1 { get; set; }

        [DEOrder(2)]
        [DENumber("782")]
        public decimal? DE_2 { get; set; }

        [DEOrder(3)]
        [DENumber("355")]
        public string DE_3 { get; set; }

        [DEOrder(4)]
        [DENumber("380")]
        public decimal? DE_4 { get; set; }

        [DEOrder(5)]
        [DENumber("1331")]
        public string DE_5 { get; set; }

        [DEOrder(6)]
        [DENumber("1365")]
        public string DE_6 { get; set; }

        [DEOrder(7, 0)]
        [DENumber("C004")]
        public CompositeC004 DE_7 { get; set; }

        [DEOrder(8)]
        [DENumber("782")]
        public decimal? DE_8 { get; set; }

        /// <summary>
        /// "1073" appears at DE_9, DE_11 and DE_12, and "782" at DE_2, DE_8 and DE_19. Each
        /// repeated number keeps one property type: string for the first and nullable decimal for
        /// the second.
        /// </summary>
        [DEOrder(9)]
        [DENumber("1073")]
        public string DE_9 { get; set; }

        [DEOrder(10)]
        [DENumber("1340")]
        public string DE_10 { get; set; }

        [DEOrder(11)]
        [DENumber("1073")]
        public string DE_11 { get; set; }

        [DEOrder(12)]
        [DENumber("1073")]
        public string DE_12 { get; set; }

        [DEOrder(13)]
        [DENumber("1364")]
        public string DE_13 { get; set; }

        [DEOrder(14)]
        [DENumber("1341")]
        public string DE_14 { get; set; }

        [DEOrder(15)]
        [DENumber("1327")]
        public string DE_15 { get; set; }

        [DEOrder(16)]
        [DENumber("1334")]
        public string DE_16 { get; set; }

        [DEOrder(17)]
        [DENumber("127")]
        public string DE_17 { get; set; }

        [DEOrder(18)]
        [DENumber("116")]
        public string DE_18 { get; set; }

        [DEOrder(19)]
        [DENumber("782")]
        public decimal? DE_19 { get; set; }

        [DEOrder(20)]
        [DENumber("1337")]
        public string DE_20 { get; set; }

        [DEOrder(21)]
        [DENumber("1360")]
        public string DE_21 { get; set; }

        public SegmentSV1() : base()
        {
            this.SegmentID = "SV1";
        }

        public SegmentSV1(EdiDataItem DataItem) : base(DataItem)
        {
            this.SegmentID = "SV1";
        }

        internal static Dictionary<string, EdiDataDefinition> Definition { get; } = EdiSegment.BuildDefinition(typeof(SegmentSV1));

        /// <inheritdoc/>
        public override string Build()
        {
            // Supplies SegmentSV1 as the type argument. A segment class added alongside these
            // would need its own override with its own class name in this position.
            return this.Build<SegmentSV1>(this);
        }
    }
}
