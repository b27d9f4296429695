using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel.DataAnnotations;
using Calvirix.Edi.GenLib.H837I;

namespace Calvirix.Edi.GenLib
{
    /// <summary>
    /// Composite whose fifteen elements are five repeats of the same three-element group, element
    /// numbers 355, 1018 and 649. Each group sits at positions 3k+1 to 3k+3, so the third group is
    /// DE_7, DE_8 and DE_9. DEOrder fixes the position of each value in the composite, so it must
    /// not change when properties are renamed or reordered in source.
    /// </summary>
    public class CompositeC001
    {
        /// <summary>
        /// DEOrder counts from 1 and runs without gaps to 15. Adding a member between two groups
        /// means renumbering every later DEOrder to keep the positions contiguous.
        /// </summary>
        [DEOrder(1), DENumber("355")] public String DE_1 { get; set; }
        /// <summary>
        /// The numeric members are nullable Decimal, so an element with no value can be told apart
        /// from one that holds zero.
        /// </summary>
        [DEOrder(2), DENumber("1018")] public Decimal? DE_2 { get; set; }
        [DEOrder(3), DENumber("649")] public Decimal? DE_3 { get; set; }
        [DEOrder(4), DENumber("355")] public String DE_4 { get; set; }
        [DEOrder(5), DENumber("1018")] public Decimal? DE_5 { get; set; }
        [DEOrder(6), DENumber("649")] public Decimal? DE_6 { get; set; }
        [DEOrder(7), DENumber("355")] public String DE_7 { get; set; }
        [DEOrder(8), DENumber("1018")] public Decimal? DE_8 { get; set; }
        [DEOrder(9), DENumber("649")] public Decimal? DE_9 { get; set; }
        [DEOrder(10), DENumber("355")] public String DE_10 { get; set; }
        [DEOrder(11), DENumber("1018")] public Decimal? DE_11 { get; set; }
        [DEOrder(12), DENumber("649")] public Decimal? DE_12 { get; set; }
        [DEOrder(13), DENumber("355")] public String DE_13 { get; set; }
        [DEOrder(14), DENumber("1018")] public Decimal? DE_14 { get; set; }
        [DEOrder(15), DENumber("649")] public Decimal? DE_15 { get; set; }
        /// <summary>
        /// Left empty, so every element starts as null and a new composite carries no values until
        /// they are set.
        /// </summary>
        public CompositeC001()
        {

        }
    }

    /// <summary>
    /// Composite with seven elements, each with its own element number. Positions come from
    /// DEOrder, not from the order the properties are declared in.
    /// </summary>
    public class CompositeC022
    {
        [DEOrder(1), DENumber("1270")] public String DE_1 { get; set; }
        [DEOrder(2), DENumber("1271")] public String DE_2 { get; set; }
        [DEOrder(3), DENumber("1250")] public String DE_3 { get; set; }
        [DEOrder(4), DENumber("1251")] public String DE_4 { get; set; }
        /// <summary>
        /// The two numeric members are nullable, so null means absent rather than zero.
        /// </summary>
        [DEOrder(5), DENumber("782")] public Decimal? DE_5 { get; set; }
        [DEOrder(6), DENumber("380")] public Decimal? DE_6 { get; set; }
        [DEOrder(7), DENumber("799")] public String DE_7 { get; set; }
        /// <summary>
        /// Left empty; all seven elements start as null.
        /// </summary>
        public CompositeC022()
        {

        }
    }

    /// <summary>
    /// Composite with seven elements. Positions 3 to 6 all carry element 1339, so only DEOrder
    /// tells them apart. Keep each DEOrder with its property when editing.
    /// </summary>
    public class CompositeC003
    {
        [DEOrder(1), DENumber("235")] public String DE_1 { get; set; }
        [DEOrder(2), DENumber("234")] public String DE_2 { get; set; }
        /// <summary>
        /// Element 1339 appears four times in a row, at DEOrder 3 through 6.
        /// </summary>
        [DEOrder(3), DENumber("1339")] public String DE_3 { get; set; }
        [DEOrder(4), DENumber("1339")] public String DE_4 { get; set; }
        [DEOrder(5), DENumber("1339")] public String DE_5 { get; set; }
        [DEOrder(6), DENumber("1339")] public String DE_6 { get; set; }
        [DEOrder(7), DENumber("352")] public String DE_7 { get; set; }
        /// <summary>
        /// Left empty; all seven elements start as null.
        /// </summary>
        public CompositeC003()
        {

        }
    }

    /// <summary>
    /// Composite of four positions that all hold element 1328, typed as nullable Int32, so an
    /// unused position stays null instead of zero.
    /// </summary>
    public class CompositeC004
    {
        [DEOrder(1), DENumber("1328")] public Int32? DE_1 { get; set; }
        [DEOrder(2), DENumber("1328")] public Int32? DE_2 { get; set; }
        [DEOrder(3), DENumber("1328")] public Int32? DE_3 { get; set; }
        [DEOrder(4), DENumber("1328")] public Int32? DE_4 { get; set; }
        /// <summary>
        /// Left empty; all four positions start as null.
        /// </summary>
        public CompositeC004()
        {

        }
    }
    /// <summary>
    /// Health Care Claim: Institutional (837I).
    /// </summary>
    public class HIPAA837I : EdiLoop, IDataItem
    {
        /// <summary>
        /// Beginning of hierarchical transaction.
        /// </summary>
        public SegmentBHT BHT { get; set; }

        /// <summary>
        /// Submitter name.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837I.L1000A> L1000As { get; set; }

        /// <summary>
        /// Receiver name.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837I.L1000B> L1000Bs { get; set; }

        /// <summary>
        /// Billing/pay-to provider hierarchical level.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837I.L2000A> L2000As { get; set; }

        /// <summary>
        /// Subscriber hierarchical level.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837I.L2000B> L2000Bs { get; set; }

        /// <summary>
        /// Patient hierarchical level.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837I.L2000C> L2000Cs { get; set; }

        /// <summary>
        /// The constructor. It instanciates all data items to meet the semantic requirement of HIPAA
        /// EDI implementation guide.
        /// </summary>
        public HIPAA837I()
        {
            // LoopID names the whole transaction, not a numbered loop, so it does not follow the
            // "L" plus loop number pattern used by the nested loops.
            LoopID = "HIPAA837I";
            // _Sequence holds property names, not segment or loop codes: "L1000As" names the
            // collection property, while the matching EdiDataItem is named "L1000A". Each entry
            // has to match a property of this class, and the list order is the order the members
            // are laid out. The Required and Repeat values kept on the Segment and Loop properties
            // below are what pair with these entries.
            _Sequence = new List<string>
            {
                "BHT", "L1000As", "L1000Bs", "L2000As", "L2000Bs", "L2000Cs"
            };
        }

        /// <summary>
        /// Beginning of hierarchical transaction.
        /// </summary>
        public EdiDataItem SegmentBHT { get; set; } = new EdiDataItem {Name="BHT", Required=true, Repeat=1};

        /// <summary>
        /// Submitter name.
        /// </summary>
        public Calvirix.Edi.GenLib.H837I.L1000A Loop1000A { get; set; } = new Calvirix.Edi.GenLib.H837I.L1000A {Name="L1000A", Required=true,  Repeat=1};

        /// <summary>
        /// Receiver name.
        /// </summary>
        public Calvirix.Edi.GenLib.H837I.L1000B Loop1000B { get; set; } = new Calvirix.Edi.GenLib.H837I.L1000B {Name="L1000B", Required=true,  Repeat=1};

        /// <summary>
        /// Billing/pay-to provider hierarchical levelcardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837I.L2000A Loop2000A { get; set; } = new Calvirix.Edi.GenLib.H837I.L2000A {Name="L2000A", Required=true,  Repeat=1};

        /// <summary>
        /// Subscriber hierarchical levelcardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837I.L2000B Loop2000B { get; set; } = new Calvirix.Edi.GenLib.H837I.L2000B {Name="L2000B", Required=true,  Repeat=1};

        /// <summary>
        /// Patient hierarchical levelcardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837I.L2000C Loop2000C { get; set; } = new Calvirix.Edi.GenLib.H837I.L2000C {Name="L2000C", Required=false,  Repeat=1};

        /// <summary>
        /// Builds the transaction with each subscriber level (2000B) right after the billing
        /// provider level (2000A) that is its HL parent, as the HL tree requires.
        /// </summary>
        public override string Build()
        {
            if (L2000As == null || L2000Bs == null)
            {
                return base.Build();
            }
            return BHT?.Build() + L1000As?.Build() + L1000Bs?.Build() +
                HlOrder.Build(L2000As, L2000Bs, a => a.HL, b => b.HL) + L2000Cs?.Build();
        }
    }

    /// <summary>
    /// Health Care Claim: Professional (837P).
    /// </summary>
    public class HIPAA837P : EdiLoop, IDataItem
    {
        /// <summary>
        /// Beginning of hierarchical transaction.
        /// </summary>
        public SegmentBHT BHT { get; set; }

        /// <summary>
        /// Submitter name.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L1000A> L1000As { get; set; }

        /// <summary>
        /// Receiver name.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L1000B> L1000Bs { get; set; }

        /// <summary>
        /// Billing/pay-to provider hierarchical level.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2000A> L2000As { get; set; }

        /// <summary>
        /// Subscriber hierarchical level.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2000B> L2000Bs { get; set; }

        /// <summary>
        /// Patient hierarchical level.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2000C> L2000Cs { get; set; }

        /// <summary>
        /// The constructor. It instanciates all data items to meet the semantic requirement of HIPAA
        /// EDI implementation guide.
        /// </summary>
        public HIPAA837P()
        {
            // Same layout as the institutional transaction, but the loop types come from the H837P
            // namespace.
            LoopID = "HIPAA837P";
            // Same six-entry order as HIPAA837I. Each entry names a property on this class.
            // Loop2000C is the only one here marked Required=false.
            _Sequence = new List<string>
            {
                "BHT", "L1000As", "L1000Bs", "L2000As", "L2000Bs", "L2000Cs"
            };

        }

        /// <summary>
        /// Beginning of hierarchical transaction.
        /// </summary>
        public EdiDataItem SegmentBHT { get; set; } = new EdiDataItem {Name="BHT", Required=true, Repeat=1};

        /// <summary>
        /// Submitter name.
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L1000A Loop1000A { get; set; } = new Calvirix.Edi.GenLib.H837P.L1000A {Name="L1000A", Required=true,  Repeat=1};

        /// <summary>
        /// Receiver name.
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L1000B Loop1000B { get; set; } = new Calvirix.Edi.GenLib.H837P.L1000B {Name="L1000B", Required=true,  Repeat=1};

        /// <summary>
        /// Billing/pay-to provider hierarchical levelcardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2000A Loop2000A { get; set; } = new Calvirix.Edi.GenLib.H837P.L2000A {Name="L2000A", Required=true,  Repeat=1};

        /// <summary>
        /// Subscriber hierarchical levelcardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2000B Loop2000B { get; set; } = new Calvirix.Edi.GenLib.H837P.L2000B {Name="L2000B", Required=true,  Repeat=1};

        /// <summary>
        /// Patient hierarchical level.
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2000C Loop2000C { get; set; } = new Calvirix.Edi.GenLib.H837P.L2000C {Name="L2000C", Required=false,  Repeat=1};

        /// <summary>
        /// Builds the transaction with each subscriber level (2000B) right after the billing
        /// provider level (2000A) that is its HL parent, as the HL tree requires.
        /// </summary>
        public override string Build()
        {
            if (L2000As == null || L2000Bs == null)
            {
                return base.Build();
            }
            return BHT?.Build() + L1000As?.Build() + L1000Bs?.Build() +
                HlOrder.Build(L2000As, L2000Bs, a => a.HL, b => b.HL) + L2000Cs?.Build();
        }
    }

    /// <summary>
    /// Lays out each subscriber level (2000B) right after the billing provider level (2000A) that
    /// is its HL parent, as the HL tree requires.
    /// </summary>
    internal static class HlOrder
    {
        public static string Build<TA, TB>(EdiLoops<TA> As, EdiLoops<TB> Bs, Func<TA, SegmentHL> hlA, Func<TB, SegmentHL> hlB)
            where TA : EdiLoop where TB : EdiLoop
        {
            var text = new StringBuilder();
            foreach (var a in As.DataLoops)
            {
                text.Append(a.Build());
                foreach (var b in Bs.DataLoops.Where(b => hlB(b).DE_2 == hlA(a).DE_1))
                {
                    text.Append(b.Build());
                }
            }
            return text.ToString();
        }
    }
}
namespace Calvirix.Edi.GenLib.H837P
{
    /// <summary>
    /// Submitter Name.
    /// </summary>
    public class L1000A : EdiLoop, IDataItem
    {
        
        /// <summary>
        /// Submitter Name.
        /// </summary>
        public SegmentNM1 NM1 { get; set; }

        /// <summary>
        /// Submitter EDI Contact Information.
        /// </summary>
        public SegmentPER PER { get; set; }

        /// <summary>
        /// The constructor. It instanciates all data items to meet the semantic requirement of HIPAA
        /// EDI implementation guide.
        /// </summary>
        public L1000A()
        {
            // LoopID matches the class name; nested loops follow this pattern throughout the file.
            LoopID = "L1000A";
            // NM1 comes before PER. PER is described with Repeat=2, yet the PER property holds a
            // single SegmentPER.
            _Sequence = new List<string>
            {
                "NM1", "PER"
            };
        }

        /// <summary>
        /// Submitter Name.
        /// </summary>
        public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem {Name="NM1", Required=true, Repeat=1};

        /// <summary>
        /// Submitter EDI Contact Information.
        /// </summary>
        public EdiDataItem SegmentPER { get; set; } = new EdiDataItem {Name="PER", Required=true,  Repeat=2};
    }

    /// <summary>
    /// Receiver name.
    /// </summary>
    public class L1000B : EdiLoop, IDataItem
    {
        
        /// <summary>
        /// Receiver Name.
        /// </summary>
        public SegmentNM1 NM1 { get; set; }

        /// <summary>
        /// The constructor. It instanciates all data items to meet the semantic requirement of HIPAA
        /// EDI implementation guide.
        /// </summary>
        public L1000B()
        {
            // LoopID for the receiver loop.
            LoopID = "L1000B";
            // The only entry is NM1, required once.
            _Sequence = new List<string>
            {
                "NM1"
            };
        }

        /// <summary>
        /// Receiver Name.
        /// </summary>
        public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem {Name="NM1", Required=true, Repeat=1};
    }

    /// <summary>
    /// Billing/Pay-to Provider Hierarchical Level.
    /// </summary>
    public class L2000A : EdiLoop, IDataItem
    {
        
        /// <summary>
        /// Billing Provider Hierarchical Level.
        /// </summary>
        public SegmentHL HL { get; set; }

        /// <summary>
        /// Billing Provider Specialty Information.
        /// </summary>
        public SegmentPRV PRV { get; set; }

        /// <summary>
        /// Foreign Currency Information.
        /// </summary>
        public SegmentCUR CUR { get; set; }

        /// <summary>
        /// Billing Provider Name.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2010AA> L2010AAs { get; set; }

        /// <summary>
        /// Pay-to Provider Name.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2010AB> L2010ABs { get; set; }

        /// <summary>
        /// Pay-to Plan Name.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2010AC> L2010ACs { get; set; }

        /// <summary>
        /// The constructor. It instanciates all data items to meet the semantic requirement of HIPAA
        /// EDI implementation guide.
        /// </summary>
        public L2000A()
        {
            // LoopID for the billing/pay-to hierarchical level.
            LoopID = "L2000A";
            // Segments HL, PRV and CUR come first, then the three child loop collections. Of those
            // loops only L2010AA is marked required, and each may occur once.
            _Sequence = new List<string>
            {
                "HL", "PRV", "CUR", "L2010AAs", "L2010ABs", "L2010ACs"
            };

        }

        /// <summary>
        /// Billing Provider Hierarchical Level.
        /// </summary>
        public EdiDataItem SegmentHL { get; set; } = new EdiDataItem {Name="HL", Required=true, Repeat=1};

        /// <summary>
        /// Billing Provider Specialty Information.
        /// </summary>
        public EdiDataItem SegmentPRV { get; set; } = new EdiDataItem {Name="PRV", Required=false, Repeat=1};

        /// <summary>
        /// Foreign Currency Information.
        /// </summary>
        public EdiDataItem SegmentCUR { get; set; } = new EdiDataItem {Name="CUR", Required=false, Repeat=1};

        /// <summary>
        /// Billing Provider Namecardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2010AA Loop2010AA { get; set; } = new Calvirix.Edi.GenLib.H837P.L2010AA {Name="L2010AA", Required=true,  Repeat=1};

        /// <summary>
        /// Pay-to Provider Namecardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2010AB Loop2010AB { get; set; } = new Calvirix.Edi.GenLib.H837P.L2010AB {Name="L2010AB", Required=false,  Repeat=1};

        /// <summary>
        /// Pay-to Plan Namecardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2010AC Loop2010AC { get; set; } = new Calvirix.Edi.GenLib.H837P.L2010AC {Name="L2010AC", Required=false,  Repeat=1};
    }

    /// <summary>
    /// Billing Provider Name.
    /// </summary>
    public class L2010AA : EdiLoop, IDataItem
    {
        
        /// <summary>
        /// Billing Provider Name.
        /// </summary>
        public SegmentNM1 NM1 { get; set; }

        /// <summary>
        /// Billing Provider Address.
        /// </summary>
        public SegmentN3 N3 { get; set; }

        /// <summary>
        /// Billing Provider City, State, ZIP Code.
        /// </summary>
        public SegmentN4 N4 { get; set; }

        /// <summary>
        /// Billing Provider Tax Identification.
        /// </summary>
        public EdiSegments<SegmentREF> REF { get; set; }
                /// <summary>
        /// Billing Provider Contact Information.
        /// </summary>
        public SegmentPER PER { get; set; }
        /// <summary>
        /// The constructor. It instanciates all data items to meet the semantic requirement of HIPAA
        /// EDI implementation guide.
        /// </summary>
        public L2010AA()
        {
            // LoopID for the billing provider name loop.
            LoopID = "L2010AA";
            // REF names an EdiSegments collection, not a single segment. Its EdiDataItem is marked
            // required with Repeat=1. PER is optional and may occur up to two times.
            _Sequence = new List<string>
            {
                "NM1", "N3", "N4", "REF", "PER"
            };
        }

        /// <summary>
        /// Billing Provider Name.
        /// </summary>
        public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem {Name="NM1", Required=true, Repeat=1};

        /// <summary>
        /// Billing Provider Address.
        /// </summary>
        public EdiDataItem SegmentN3 { get; set; } = new EdiDataItem {Name="N3", Required=true, Repeat=1};

        /// <summary>
        /// Billing Provider City, State, ZIP Code.
        /// </summary>
        public EdiDataItem SegmentN4 { get; set; } = new EdiDataItem {Name="N4", Required=true, Repeat=1};

        /// <summary>
        /// Billing Provider Tax Identification.
        /// </summary>
        public EdiDataItem SegmentREF { get; set; } = new EdiDataItem {Name="REF", Required=true, Repeat=1};

        /// <summary>
        /// Billing Provider Contact Information.
        /// </summary>
        public EdiDataItem SegmentPER { get; set; } = new EdiDataItem {Name="PER", Required=false, Repeat=2};

    }

    /// <summary>
    /// Pay-to Provider Name.
    /// </summary>
    public class L2010AB : EdiLoop, IDataItem
    {
        
        /// <summary>
        /// Pay-to Provider Name.
        /// </summary>
        public SegmentNM1 NM1 { get; set; }

        /// <summary>
        /// Pay-to Provider Address.
        /// </summary>
        public SegmentN3 N3 { get; set; }

        /// <summary>
        /// Pay-to Provider City, State, ZIP Code.
        /// </summary>
        public SegmentN4 N4 { get; set; }

        /// <summary>
        /// The constructor. It instanciates all data items to meet the semantic requirement of HIPAA
        /// EDI implementation guide.
        /// </summary>
        public L2010AB()
        {
            // LoopID for the pay-to provider loop.
            LoopID = "L2010AB";
            // NM1 is marked optional, while N3 and N4 are marked required once each. The loop
            // itself is optional in L2000A.
            _Sequence = new List<string>
            {
                "NM1", "N3", "N4"
            };
        }

        /// <summary>
        /// Pay-to Provider Name.
        /// </summary>
        public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem {Name="NM1", Required=false, Repeat=1};

        /// <summary>
        /// Pay-to Provider Address.
        /// </summary>
        public EdiDataItem SegmentN3 { get; set; } = new EdiDataItem {Name="N3", Required=true, Repeat=1};

        /// <summary>
        /// Pay-to Provider City, State, ZIP Code.
        /// </summary>
        public EdiDataItem SegmentN4 { get; set; } = new EdiDataItem {Name="N4", Required=true, Repeat=1};
    }

    /// <summary>
    /// Pay-to Plan Name.
    /// </summary>
    public class L2010AC : EdiLoop, IDataItem
    {
        
        /// <summary>
        /// Pay-to Plan Name.
        /// </summary>
        public SegmentNM1 NM1 { get; set; }

        /// <summary>
        /// Pay-to Plan Address.
        /// </summary>
        public SegmentN3 N3 { get; set; }

        /// <summary>
        /// Pay-to Plan City, State, ZIP Code.
        /// </summary>
        public SegmentN4 N4 { get; set; }

        /// <summary>
        /// Pay-to Plan Secondary Identification.
        /// </summary>
        public SegmentREF REF { get; set; }

        /// <summary>
        /// The constructor. It instanciates all data items to meet the semantic requirement of HIPAA
        /// EDI implementation guide.
        /// </summary>
        public L2010AC()
        {
            // LoopID for the pay-to plan loop.
            LoopID = "L2010AC";
            // Same shape as L2010AB plus a trailing REF, which is optional and may occur up to two
            // times.
            _Sequence = new List<string>
            {
                "NM1", "N3", "N4", "REF"
            };
        }

        /// <summary>
        /// Pay-to Plan Name.
        /// </summary>
        public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem {Name="NM1", Required=false, Repeat=1};

        /// <summary>
        /// Pay-to Plan Address.
        /// </summary>
        public EdiDataItem SegmentN3 { get; set; } = new EdiDataItem {Name="N3", Required=true, Repeat=1};

        /// <summary>
        /// Pay-to Plan City, State, ZIP Code.
        /// </summary>
        public EdiDataItem SegmentN4 { get; set; } = new EdiDataItem {Name="N4", Required=true, Repeat=1};

        /// <summary>
        /// Pay-to Plan Secondary Identification.
        /// </summary>
        public EdiDataItem SegmentREF { get; set; } = new EdiDataItem {Name="REF", Required=false, Repeat=2};
    }

    /// <summary>
    /// Subscriber Hierarchical Level.
    /// </summary>
    public class L2000B : EdiLoop, IDataItem
    {
        
        /// <summary>
        /// Subscriber Hierarchical Level.
        /// </summary>
        public SegmentHL HL { get; set; }

        /// <summary>
        /// Subscriber Information.
        /// </summary>
        public SegmentSBR SBR { get; set; }

        /// <summary>
        /// Patient Information.
        /// </summary>
        public SegmentPAT PAT { get; set; }

        /// <summary>
        /// Subscriber Name.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2010BA> L2010BAs { get; set; }

        /// <summary>
        /// Payer Name.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2010BB> L2010BBs { get; set; }

        /// <summary>
        /// Claim Information.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2300> L2300s { get; set; }

        /// <summary>
        /// The constructor. It instanciates all data items to meet the semantic requirement of HIPAA
        /// EDI implementation guide.
        /// </summary>
        public L2000B()
        {
            // LoopID for the subscriber hierarchical level.
            LoopID = "L2000B";
            // The claim loop collection comes last. Loop2300 is required and may repeat up to 100
            // times per subscriber level.
            _Sequence = new List<string>
            {
                "HL", "SBR", "PAT", "L2010BAs", "L2010BBs", "L2300s"
            };
        }

        /// <summary>
        /// Subscriber Hierarchical Level.
        /// </summary>
        public EdiDataItem SegmentHL { get; set; } = new EdiDataItem {Name="HL", Required=true, Repeat=1};

        /// <summary>
        /// Subscriber Information.
        /// </summary>
        public EdiDataItem SegmentSBR { get; set; } = new EdiDataItem {Name="SBR", Required=true, Repeat=1};

        /// <summary>
        /// Patient Information.
        /// </summary>
        public EdiDataItem SegmentPAT { get; set; } = new EdiDataItem {Name="PAT", Required=false, Repeat=1};

        /// <summary>
        /// Subscriber Namecardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2010BA Loop2010BA { get; set; } = new Calvirix.Edi.GenLib.H837P.L2010BA {Name="L2010BA", Required=true,  Repeat=1};

        /// <summary>
        /// Payer Namecardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2010BB Loop2010BB { get; set; } = new Calvirix.Edi.GenLib.H837P.L2010BB {Name="L2010BB", Required=false,  Repeat=1};

        /// <summary>
        /// Claim Informationcardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2300 Loop2300 { get; set; } = new Calvirix.Edi.GenLib.H837P.L2300 {Name="L2300", Required=true,  Repeat=100};
    }

    /// <summary>
    /// Subscriber Name.
    /// </summary>
    public class L2010BA : EdiLoop, IDataItem
    {
        
        /// <summary>
        /// Subscriber Name.
        /// </summary>
        public SegmentNM1 NM1 { get; set; }

        /// <summary>
        /// Subscriber Address.
        /// </summary>
        public SegmentN3 N3 { get; set; }

        /// <summary>
        /// Subscriber City, State, ZIP Code.
        /// </summary>
        public SegmentN4 N4 { get; set; }

        /// <summary>
        /// Subscriber Demographic Information.
        /// </summary>
        public SegmentDMG DMG { get; set; }

        /// <summary>
        /// Property And Casualty Subscriber Secondary Identification.
        /// </summary>
        public EdiSegments<SegmentREF> REF { get; set; }
                /// <summary>
        /// Property And Casualty Subscriber Contact.
        /// </summary>
        public SegmentPER PER { get; set; }
        /// <summary>
        /// The constructor. It instanciates all data items to meet the semantic requirement of HIPAA
        /// EDI implementation guide.
        /// </summary>
        public L2010BA()
        {
            // LoopID for the subscriber name loop.
            LoopID = "L2010BA";
            // DMG sits between N4 and REF. REF is a collection of up to two segments. N3 is marked
            // optional, while N4 is marked required.
            _Sequence = new List<string>
            {
                "NM1", "N3", "N4", "DMG", "REF", "PER"
            };
        }

        /// <summary>
        /// Subscriber Name.
        /// </summary>
        public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem {Name="NM1", Required=true, Repeat=1};

        /// <summary>
        /// Subscriber Address.
        /// </summary>
        public EdiDataItem SegmentN3 { get; set; } = new EdiDataItem {Name="N3", Required=false, Repeat=1};

        /// <summary>
        /// Subscriber City, State, ZIP Code.
        /// </summary>
        public EdiDataItem SegmentN4 { get; set; } = new EdiDataItem {Name="N4", Required=true, Repeat=1};

        /// <summary>
        /// Subscriber Demographic Information.
        /// </summary>
        public EdiDataItem SegmentDMG { get; set; } = new EdiDataItem {Name="DMG", Required=false, Repeat=1};

        /// <summary>
        /// Property And Casualty Subscriber Secondary Identification.
        /// </summary>
        public EdiDataItem SegmentREF { get; set; } = new EdiDataItem {Name="REF", Required=false, Repeat=2};

        /// <summary>
        /// Property And Casualty Subscriber Contact.
        /// </summary>
        public EdiDataItem SegmentPER { get; set; } = new EdiDataItem {Name="PER", Required=false, Repeat=1};

    }

    /// <summary>
    /// Payer Name.
    /// </summary>
    public class L2010BB : EdiLoop, IDataItem
    {
        
        /// <summary>
        /// Payer Name.
        /// </summary>
        public SegmentNM1 NM1 { get; set; }

        /// <summary>
        /// Payer Address.
        /// </summary>
        public SegmentN3 N3 { get; set; }

        /// <summary>
        /// Payer City, State, ZIP Code.
        /// </summary>
        public SegmentN4 N4 { get; set; }

        /// <summary>
        /// Payer Secondary Identification.
        /// </summary>
        public SegmentREF REF { get; set; }

        /// <summary>
        /// The constructor. It instanciates all data items to meet the semantic requirement of HIPAA
        /// EDI implementation guide.
        /// </summary>
        public L2010BB()
        {
            // LoopID for the payer name loop.
            LoopID = "L2010BB";
            // REF here is a single SegmentREF property, while its EdiDataItem allows up to five.
            _Sequence = new List<string>
            {
                "NM1", "N3", "N4", "REF"
            };
        }

        /// <summary>
        /// Payer Name.
        /// </summary>
        public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem {Name="NM1", Required=true, Repeat=1};

        /// <summary>
        /// Payer Address.
        /// </summary>
        public EdiDataItem SegmentN3 { get; set; } = new EdiDataItem {Name="N3", Required=false, Repeat=1};

        /// <summary>
        /// Payer City, State, ZIP Code.
        /// </summary>
        public EdiDataItem SegmentN4 { get; set; } = new EdiDataItem {Name="N4", Required=true, Repeat=1};

        /// <summary>
        /// Payer Secondary Identification.
        /// </summary>
        public EdiDataItem SegmentREF { get; set; } = new EdiDataItem {Name="REF", Required=false, Repeat=5};
    }

    /// <summary>
    /// Claim Information.
    /// </summary>
    public class L2300 : EdiLoop, IDataItem
    {
        
        /// <summary>
        /// Claim Information.
        /// </summary>
        public SegmentCLM CLM { get; set; }

        /// <summary>
        /// Date - Onset Of Current Illness Or Symptom.
        /// </summary>
        public EdiSegments<SegmentDTP> DTP { get; set; }

        /// <summary>
        /// Claim Supplemental Information.
        /// </summary>
        public SegmentPWK PWK { get; set; }

        /// <summary>
        /// Claim Contract Information.
        /// </summary>
        public SegmentCN1 CN1 { get; set; }

        /// <summary>
        /// Patient Amount Paid.
        /// </summary>
        public SegmentAMT AMT { get; set; }

        /// <summary>
        /// Referral Number.
        /// </summary>
        public SegmentREF REF { get; set; }

        /// <summary>
        /// File Information.
        /// </summary>
        public SegmentK3 K3 { get; set; }

        /// <summary>
        /// Claim Note.
        /// </summary>
        public SegmentNTE NTE { get; set; }

        /// <summary>
        /// Ambulance Transport Information.
        /// </summary>
        public SegmentCR1 CR1 { get; set; }

        /// <summary>
        /// Ambulance Certification.
        /// </summary>
        public SegmentCR2 CR2 { get; set; }

        /// <summary>
        /// Homebound Indicator.
        /// </summary>
        public SegmentCRC CRC { get; set; }

        /// <summary>
        /// Health Care Diagnosis Code.
        /// </summary>
        public EdiSegments<SegmentHI> HI { get; set; }

        /// <summary>
        /// Hospice Employee Indicator.
        /// </summary>
        public SegmentHCP HCP { get; set; }

                /// <summary>
        /// Rendering Provider Name.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2310A> L2310As { get; set; }

        /// <summary>
        /// Referring Provider Name.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2310B> L2310Bs { get; set; }

        /// <summary>
        /// Ambulance Pick-Up Location.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2310C> L2310Cs { get; set; }

        /// <summary>
        /// Ambulance Drop-Off Location.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2310D> L2310Ds { get; set; }

        /// <summary>
        /// Service Facility Location.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2310E> L2310Es { get; set; }

        /// <summary>
        /// Supervising Provider Name.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2310F> L2310Fs { get; set; }

        /// <summary>
        /// Other Subscriber Information.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2320> L2320s { get; set; }

        /// <summary>
        /// Service Line Number.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2400> L2400s { get; set; }

        /// <summary>
        /// The constructor. It instanciates all data items to meet the semantic requirement of HIPAA
        /// EDI implementation guide.
        /// </summary>
        public L2300()
        {
            // LoopID for the claim information loop.
            LoopID = "L2300";
            // Thirteen segment entries come first, then eight loop collections. Only DTP and HI
            // are declared as EdiSegments collections, allowing 16 and 4 occurrences. Other
            // members with Repeat above 1 (PWK 10, REF 14, K3 10, CRC 8) are single-segment
            // properties. L2400 is required with up to 50 service lines, and L2320 allows up to
            // 10.
            _Sequence = new List<string>
            {
                "CLM", "DTP", "PWK", "CN1", "AMT", "REF", "K3", "NTE", "CR1", "CR2", "CRC", "HI", "HCP", "L2310As", "L2310Bs", "L2310Cs", "L2310Ds", "L2310Es", "L2310Fs", "L2320s", "L2400s"
            };
        }

        /// <summary>
        /// Claim Information.
        /// </summary>
        public EdiDataItem SegmentCLM { get; set; } = new EdiDataItem {Name="CLM", Required=true, Repeat=1};

        /// <summary>
        /// Date - Onset Of Current Illness Or Symptom.
        /// </summary>
        public EdiDataItem SegmentDTP { get; set; } = new EdiDataItem {Name="DTP", Required=false, Repeat=16};

        /// <summary>
        /// Claim Supplemental Information.
        /// </summary>
        public EdiDataItem SegmentPWK { get; set; } = new EdiDataItem {Name="PWK", Required=false, Repeat=10};

        /// <summary>
        /// Claim Contract Information.
        /// </summary>
        public EdiDataItem SegmentCN1 { get; set; } = new EdiDataItem {Name="CN1", Required=false, Repeat=1};

        /// <summary>
        /// Patient Amount Paid.
        /// </summary>
        public EdiDataItem SegmentAMT { get; set; } = new EdiDataItem {Name="AMT", Required=false, Repeat=1};

        /// <summary>
        /// Referral Number.
        /// </summary>
        public EdiDataItem SegmentREF { get; set; } = new EdiDataItem {Name="REF", Required=false, Repeat=14};

        /// <summary>
        /// File Information.
        /// </summary>
        public EdiDataItem SegmentK3 { get; set; } = new EdiDataItem {Name="K3", Required=false, Repeat=10};

        /// <summary>
        /// Claim Note.
        /// </summary>
        public EdiDataItem SegmentNTE { get; set; } = new EdiDataItem {Name="NTE", Required=false, Repeat=1};

        /// <summary>
        /// Ambulance Transport Information.
        /// </summary>
        public EdiDataItem SegmentCR1 { get; set; } = new EdiDataItem {Name="CR1", Required=false, Repeat=1};

        /// <summary>
        /// Ambulance Certification.
        /// </summary>
        public EdiDataItem SegmentCR2 { get; set; } = new EdiDataItem {Name="CR2", Required=false, Repeat=1};

        /// <summary>
        /// Homebound Indicator.
        /// </summary>
        public EdiDataItem SegmentCRC { get; set; } = new EdiDataItem {Name="CRC", Required=false, Repeat=8};

        /// <summary>
        /// Health Care Diagnosis Code.
        /// </summary>
        public EdiDataItem SegmentHI { get; set; } = new EdiDataItem {Name="HI", Required=true, Repeat=4};

        /// <summary>
        /// Hospice Employee Indicator.
        /// </summary>
        public EdiDataItem SegmentHCP { get; set; } = new EdiDataItem {Name="HCP", Required=false, Repeat=1};

                /// <summary>
        /// Rendering Provider Namecardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2310A Loop2310A { get; set; } = new Calvirix.Edi.GenLib.H837P.L2310A {Name="L2310A", Required=false,  Repeat=2};

        /// <summary>
        /// Referring Provider Namecardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2310B Loop2310B { get; set; } = new Calvirix.Edi.GenLib.H837P.L2310B {Name="L2310B", Required=false,  Repeat=1};

        /// <summary>
        /// Ambulance Pick-Up Locationcardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2310C Loop2310C { get; set; } = new Calvirix.Edi.GenLib.H837P.L2310C {Name="L2310C", Required=false,  Repeat=1};

        /// <summary>
        /// Ambulance Drop-Off Locationcardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2310D Loop2310D { get; set; } = new Calvirix.Edi.GenLib.H837P.L2310D {Name="L2310D", Required=false,  Repeat=1};

        /// <summary>
        /// Service Facility Locationcardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2310E Loop2310E { get; set; } = new Calvirix.Edi.GenLib.H837P.L2310E {Name="L2310E", Required=false,  Repeat=1};

        /// <summary>
        /// Supervising Provider Namecardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2310F Loop2310F { get; set; } = new Calvirix.Edi.GenLib.H837P.L2310F {Name="L2310F", Required=false,  Repeat=1};

        /// <summary>
        /// Other Subscriber Informationcardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2320 Loop2320 { get; set; } = new Calvirix.Edi.GenLib.H837P.L2320 {Name="L2320", Required=false,  Repeat=10};

        /// <summary>
        /// Service Line Numbercardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2400 Loop2400 { get; set; } = new Calvirix.Edi.GenLib.H837P.L2400 {Name="L2400", Required=true,  Repeat=50};
    }

    /// <summary>
    /// Rendering Provider Name.
    /// </summary>
    public class L2310A : EdiLoop, IDataItem
    {
        
        /// <summary>
        /// Rendering Provider Name.
        /// </summary>
        public SegmentNM1 NM1 { get; set; }

        /// <summary>
        /// Rendering Provider Secondary Identification.
        /// </summary>
        public SegmentREF REF { get; set; }

        /// <summary>
        /// The constructor. It instanciates all data items to meet the semantic requirement of HIPAA
        /// EDI implementation guide.
        /// </summary>
        public L2310A()
        {
            // LoopID for the rendering provider loop.
            LoopID = "L2310A";
            // The enclosing L2300 allows this loop twice. REF is described with up to three
            // occurrences.
            _Sequence = new List<string>
            {
                "NM1", "REF"
            };
        }

        /// <summary>
        /// Rendering Provider Name.
        /// </summary>
        public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem {Name="NM1", Required=false, Repeat=1};

        /// <summary>
        /// Rendering Provider Secondary Identification.
        /// </summary>
        public EdiDataItem SegmentREF { get; set; } = new EdiDataItem {Name="REF", Required=false, Repeat=3};
    }

    /// <summary>
    /// Referring Provider Name.
    /// </summary>
    public class L2310B : EdiLoop, IDataItem
    {
        
        /// <summary>
        /// Referring Provider Name.
        /// </summary>
        public SegmentNM1 NM1 { get; set; }

        /// <summary>
        /// Referring Provider Specialty Information.
        /// </summary>
        public SegmentPRV PRV { get; set; }

        /// <summary>
        /// Referring Provider Secondary Identification.
        /// </summary>
        public EdiSegments<SegmentREF> REF { get; set; }

        /// <summary>
        /// The constructor. It instanciates all data items to meet the semantic requirement of HIPAA
        /// EDI implementation guide.
        /// </summary>
        public L2310B()
        {
            // LoopID for the referring provider loop.
            LoopID = "L2310B";
            // PRV sits between NM1 and REF. REF is a collection described with up to four
            // occurrences.
            _Sequence = new List<string>
            {
                "NM1", "PRV", "REF"
            };
        }

        /// <summary>
        /// Referring Provider Name.
        /// </summary>
        public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem {Name="NM1", Required=false, Repeat=1};

        /// <summary>
        /// Referring Provider Specialty Information.
        /// </summary>
        public EdiDataItem SegmentPRV { get; set; } = new EdiDataItem {Name="PRV", Required=false, Repeat=1};

        /// <summary>
        /// Referring Provider Secondary Identification.
        /// </summary>
        public EdiDataItem SegmentREF { get; set; } = new EdiDataItem {Name="REF", Required=false, Repeat=4};
    }

    /// <summary>
    /// Ambulance Pick-Up Location.
    /// </summary>
    public class L2310C : EdiLoop, IDataItem
    {
        
        /// <summary>
        /// Ambulance Pick-up Location Name.
        /// </summary>
        public SegmentNM1 NM1 { get; set; }

        /// <summary>
        /// Ambulance Pick-up Location Address.
        /// </summary>
        public SegmentN3 N3 { get; set; }

        /// <summary>
        /// Ambulance Pick-up Location City, State, ZIP Code.
        /// </summary>
        public SegmentN4 N4 { get; set; }

        /// <summary>
        /// Ambulance Pick-up Location Secondary Identification.
        /// </summary>
        public SegmentREF REF { get; set; }

        /// <summary>
        /// Ambulance Pick-up Location Contact Information.
        /// </summary>
        public SegmentPER PER { get; set; }

        /// <summary>
        /// The constructor. It instanciates all data items to meet the semantic requirement of HIPAA
        /// EDI implementation guide.
        /// </summary>
        public L2310C()
        {
            // LoopID for the ambulance pick-up location loop.
            LoopID = "L2310C";
            // Five entries, with N3 and N4 marked required. REF allows up to three and PER one.
            _Sequence = new List<string>
            {
                "NM1", "N3", "N4", "REF", "PER"
            };
        }

        /// <summary>
        /// Ambulance Pick-up Location Name.
        /// </summary>
        public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem {Name="NM1", Required=false, Repeat=1};

        /// <summary>
        /// Ambulance Pick-up Location Address.
        /// </summary>
        public EdiDataItem SegmentN3 { get; set; } = new EdiDataItem {Name="N3", Required=true, Repeat=1};

        /// <summary>
        /// Ambulance Pick-up Location City, State, ZIP Code.
        /// </summary>
        public EdiDataItem SegmentN4 { get; set; } = new EdiDataItem {Name="N4", Required=true, Repeat=1};

        /// <summary>
        /// Ambulance Pick-up Location Secondary Identification.
        /// </summary>
        public EdiDataItem SegmentREF { get; set; } = new EdiDataItem {Name="REF", Required=false, Repeat=3};

        /// <summary>
        /// Ambulance Pick-up Location Contact Information.
        /// </summary>
        public EdiDataItem SegmentPER { get; set; } = new EdiDataItem {Name="PER", Required=false, Repeat=1};

    }

    /// <summary>
    /// Ambulance Drop-Off Location.
    /// </summary>
    public class L2310D : EdiLoop, IDataItem
    {
        
        /// <summary>
        /// Ambulance Drop-Off Location Name.
        /// </summary>
        public SegmentNM1 NM1 { get; set; }

        /// <summary>
        /// Ambulance Drop-Off Location Secondary Identification.
        /// </summary>
        public SegmentREF REF { get; set; }

        /// <summary>
        /// The constructor. It instanciates all data items to meet the semantic requirement of HIPAA
        /// EDI implementation guide.
        /// </summary>
        public L2310D()
        {
            // LoopID for the ambulance drop-off location loop.
            LoopID = "L2310D";
            // Only NM1 and REF are listed, with REF allowing up to four.
            _Sequence = new List<string>
            {
                "NM1", "REF"
            };
        }

        /// <summary>
        /// Ambulance Drop-Off Location Name.
        /// </summary>
        public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem {Name="NM1", Required=false, Repeat=1};

        /// <summary>
        /// Ambulance Drop-Off Location Secondary Identification.
        /// </summary>
        public EdiDataItem SegmentREF { get; set; } = new EdiDataItem {Name="REF", Required=false, Repeat=4};
    }

    /// <summary>
    /// Service Facility Location.
    /// </summary>
    public class L2310E : EdiLoop, IDataItem
    {
        
        /// <summary>
        /// Service Facility Location Name.
        /// </summary>
        public SegmentNM1 NM1 { get; set; }

        /// <summary>
        /// Service Facility Location Address.
        /// </summary>
        public SegmentN3 N3 { get; set; }

        /// <summary>
        /// Service Facility Location City, State, ZIP Code.
        /// </summary>
        public SegmentN4 N4 { get; set; }

        /// <summary>
        /// The constructor. It instanciates all data items to meet the semantic requirement of HIPAA
        /// EDI implementation guide.
        /// </summary>
        public L2310E()
        {
            // LoopID for the service facility location loop.
            LoopID = "L2310E";
            // N3 and N4 are marked required once each, and NM1 is optional.
            _Sequence = new List<string>
            {
                "NM1", "N3", "N4"
            };
        }

        /// <summary>
        /// Service Facility Location Name.
        /// </summary>
        public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem {Name="NM1", Required=false, Repeat=1};

        /// <summary>
        /// Service Facility Location Address.
        /// </summary>
        public EdiDataItem SegmentN3 { get; set; } = new EdiDataItem {Name="N3", Required=true, Repeat=1};

        /// <summary>
        /// Service Facility Location City, State, ZIP Code.
        /// </summary>
        public EdiDataItem SegmentN4 { get; set; } = new EdiDataItem {Name="N4", Required=true, Repeat=1};
    }

    /// <summary>
    /// Supervising Provider Name.
    /// </summary>
    public class L2310F : EdiLoop, IDataItem
    {
        
        /// <summary>
        /// Supervising Provider Name.
        /// </summary>
        public SegmentNM1 NM1 { get; set; }

        /// <summary>
        /// Supervising Provider Address.
        /// </summary>
        public SegmentN3 N3 { get; set; }

        /// <summary>
        /// Supervising Provider City, State, ZIP Code.
        /// </summary>
        public SegmentN4 N4 { get; set; }

        /// <summary>
        /// The constructor. It instanciates all data items to meet the semantic requirement of HIPAA
        /// EDI implementation guide.
        /// </summary>
        public L2310F()
        {
            // LoopID for the supervising provider loop.
            LoopID = "L2310F";
            // Same three-entry shape and flags as L2310E.
            _Sequence = new List<string>
            {
                "NM1", "N3", "N4"
            };
        }

        /// <summary>
        /// Supervising Provider Name.
        /// </summary>
        public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem {Name="NM1", Required=false, Repeat=1};

        /// <summary>
        /// Supervising Provider Address.
        /// </summary>
        public EdiDataItem SegmentN3 { get; set; } = new EdiDataItem {Name="N3", Required=true, Repeat=1};

        /// <summary>
        /// Supervising Provider City, State, ZIP Code.
        /// </summary>
        public EdiDataItem SegmentN4 { get; set; } = new EdiDataItem {Name="N4", Required=true, Repeat=1};
    }

    /// <summary>
    /// Other Subscriber Information.
    /// </summary>
    public class L2320 : EdiLoop, IDataItem
    {
        
        /// <summary>
        /// Other Subscriber Information.
        /// </summary>
        public SegmentSBR SBR { get; set; }

        /// <summary>
        /// Other Subscriber Demographic Information.
        /// </summary>
        public SegmentDMG DMG { get; set; }

        /// <summary>
        /// Claim Payment Information.
        /// </summary>
        public SegmentCAS CAS { get; set; }

        /// <summary>
        /// Coordination Of Benefits (COB) Payer Paid Amount.
        /// </summary>
        public SegmentAMT AMT { get; set; }

        /// <summary>
        /// Other Insurance Coverage Information.
        /// </summary>
        public SegmentOI OI { get; set; }

        /// <summary>
        /// Medicare Outpatient Adjudication.
        /// </summary>
        public SegmentMOA MOA { get; set; }

        /// <summary>
        /// Other Payer Name.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2330A> L2330As { get; set; }

        /// <summary>
        /// Other Payer Rendering Provider Name.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2330B> L2330Bs { get; set; }

        /// <summary>
        /// Other Payer Service Facility Location.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2330C> L2330Cs { get; set; }

        /// <summary>
        /// Other Payer Supervising Provider Name.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2330D> L2330Ds { get; set; }

        /// <summary>
        /// Other Payer Billing Provider.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2330E> L2330Es { get; set; }

        /// <summary>
        /// Other Payer Referring Provider.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2330F> L2330Fs { get; set; }

        /// <summary>
        /// Other Payer Rendering Provider.
        /// </summary>
        public EdiLoops<Calvirix.Edi.GenLib.H837P.L2330G> L2330Gs { get; set; }

        /// <summary>
        /// The constructor. It instanciates all data items to meet the semantic requirement of HIPAA
        /// EDI implementation guide.
        /// </summary>
        public L2320()
        {
            // LoopID for the other subscriber loop. The enclosing claim loop allows up to ten of
            // these.
            LoopID = "L2320";
            // OI is the only segment here marked required, and among the child loops only L2330A
            // is required. CAS allows up to five occurrences and AMT up to three, although both
            // properties hold a single segment.
            _Sequence = new List<string>
            {
                "SBR", "DMG", "CAS", "AMT", "OI", "MOA", "L2330As", "L2330Bs", "L2330Cs", "L2330Ds", "L2330Es", "L2330Fs", "L2330Gs"
            };
        }

        /// <summary>
        /// Other Subscriber Information.
        /// </summary>
        public EdiDataItem SegmentSBR { get; set; } = new EdiDataItem {Name="SBR", Required=false, Repeat=1};

        /// <summary>
        /// Other Subscriber Demographic Information.
        /// </summary>
        public EdiDataItem SegmentDMG { get; set; } = new EdiDataItem {Name="DMG", Required=false, Repeat=1};

        /// <summary>
        /// Claim Payment Information.
        /// </summary>
        public EdiDataItem SegmentCAS { get; set; } = new EdiDataItem {Name="CAS", Required=false, Repeat=5};

        /// <summary>
        /// Coordination Of Benefits (COB) Payer Paid Amount.
        /// </summary>
        public EdiDataItem SegmentAMT { get; set; } = new EdiDataItem {Name="AMT", Required=false, Repeat=3};

        /// <summary>
        /// Other Insurance Coverage Information.
        /// </summary>
        public EdiDataItem SegmentOI { get; set; } = new EdiDataItem {Name="OI", Required=true, Repeat=1};

        /// <summary>
        /// Medicare Outpatient Adjudication.
        /// </summary>
        public EdiDataItem SegmentMOA { get; set; } = new EdiDataItem {Name="MOA", Required=false, Repeat=1};

        /// <summary>
        /// Other Payer Namecardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2330A Loop2330A { get; set; } = new Calvirix.Edi.GenLib.H837P.L2330A {Name="L2330A", Required=true,  Repeat=1};

        /// <summary>
        /// Other Payer Rendering Provider Namecardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2330B Loop2330B { get; set; } = new Calvirix.Edi.GenLib.H837P.L2330B {Name="L2330B", Required=false,  Repeat=1};

        /// <summary>
        /// Other Payer Service Facility Locationcardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2330C Loop2330C { get; set; } = new Calvirix.Edi.GenLib.H837P.L2330C {Name="L2330C", Required=false,  Repeat=1};

        /// <summary>
        /// Other Payer Supervising Provider Namecardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2330D Loop2330D { get; set; } = new Calvirix.Edi.GenLib.H837P.L2330D {Name="L2330D", Required=false,  Repeat=1};

        /// <summary>
        /// Other Payer Billing Providercardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2330E Loop2330E { get; set; } = new Calvirix.Edi.GenLib.H837P.L2330E {Name="L2330E", Required=false,  Repeat=1};

        /// <summary>
        /// Other Payer Referring Providercardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2330F Loop2330F { get; set; } = new Calvirix.Edi.GenLib.H837P.L2330F {Name="L2330F", Required=false,  Repeat=1};

        /// <summary>
        /// Other Payer Rendering Providercardinality .
        /// </summary>
        public Calvirix.Edi.GenLib.H837P.L2330G Loop2330G { get; set; } = new Calvirix.Edi.GenLib.H837P.L2330G {Name="L2330G", Required=false,  Repeat=1};
    }
}
