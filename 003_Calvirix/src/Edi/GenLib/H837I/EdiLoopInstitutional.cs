/*
 * Declares a nested set of loop classes, each deriving from EdiLoop, that describe which segments
 * and child loops a loop holds, in what order, and with what Required flag and Repeat count. Each
 * segment is declared twice: a typed property holds the segment's data, and an EdiDataItem
 * descriptor carries its Name, Required and Repeat values. Each child loop pairs an EdiLoops<T>
 * collection with a descriptor that is itself an instance of the loop class. Every constructor
 * calls the base constructor, then sets LoopID and the _Sequence list that fixes the order of
 * segments and child loops. Descriptors are created by property initializers, so constructing
 * L2000C also builds L2010CA and L2300, and L2300 builds the 2310, 2320, 2330, 2400, 2410, 2420
 * and 2430 descriptors below it.
 */
namespace Calvirix.Edi.GenLib.H837I
{
    /// <summary>
    /// Loop of four segments in the order NM1, N3, N4, REF. NM1 and N4 are marked Required and N3
    /// and REF are not. REF is the only item with a Repeat above 1, at 4.
    /// </summary>
    public class L2010BB : EdiLoop, IDataItem
    {
        public SegmentNM1 NM1 { get; set; }
        /// <summary>
        /// Descriptor for the NM1 property above. Its Name matches the first _Sequence entry. Every
        /// segment in this file follows the same pairing of a typed property with an EdiDataItem
        /// descriptor.
        /// </summary>
        public EdiDataItem SegmentNM1 { get; set; }
            = new EdiDataItem { Name = "NM1", Required = true, Repeat = 1 };
        public SegmentN3 N3 { get; set; }
        public EdiDataItem SegmentN3 { get; set; }
            = new EdiDataItem { Name = "N3", Required = false, Repeat = 1 };
        public SegmentN4 N4 { get; set; }
        public EdiDataItem SegmentN4 { get; set; }
            = new EdiDataItem { Name = "N4", Required = true, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = false, Repeat = 4 };

        /// <summary>
        /// C# runs the property initializers first, then the base constructor, then this body.
        /// Whatever LoopID or _Sequence value the base constructor leaves is therefore replaced by
        /// the assignments below.
        /// </summary>
        public L2010BB() : base()
        {
            LoopID = "L2010BB";
            // The _Sequence entries are spelled exactly like the segment properties (NM1, N3, N4,
            // REF). Keep the spellings identical when renaming either a property or an entry.
            _Sequence = new System.Collections.Generic.List<string> 
                { "NM1", "N3", "N4", "REF" };
        }
    }

    /// <summary>
    /// Largest loop in this file: twelve segments followed by eight kinds of child loop. Among the
    /// segments, CLM, DTP, CL1 and HI are marked Required. Among the child loops, only L2400 is
    /// Required.
    /// </summary>
    public class L2300 : EdiLoop, IDataItem
    {
        public SegmentCLM CLM { get; set; }
        public EdiDataItem SegmentCLM { get; set; }
            = new EdiDataItem { Name = "CLM", Required = true, Repeat = 1 };
        public SegmentDTP DTP { get; set; }
        /// <summary>
        /// DTP is Required with Repeat 4, and CL1 right after it is Required with Repeat 1.
        /// </summary>
        public EdiDataItem SegmentDTP { get; set; }
            = new EdiDataItem { Name = "DTP", Required = true, Repeat = 4 };
        public SegmentCL1 CL1 { get; set; }
        public EdiDataItem SegmentCL1 { get; set; }
            = new EdiDataItem { Name = "CL1", Required = true, Repeat = 1 };
        public SegmentPWK PWK { get; set; }
        public EdiDataItem SegmentPWK { get; set; }
            = new EdiDataItem { Name = "PWK", Required = false, Repeat = 10 };
        public SegmentCN1 CN1 { get; set; }
        public EdiDataItem SegmentCN1 { get; set; }
            = new EdiDataItem { Name = "CN1", Required = false, Repeat = 1 };
        public SegmentAMT AMT { get; set; }
        public EdiDataItem SegmentAMT { get; set; }
            = new EdiDataItem { Name = "AMT", Required = false, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = false, Repeat = 16 };
        public SegmentK3 K3 { get; set; }
        public EdiDataItem SegmentK3 { get; set; }
            = new EdiDataItem { Name = "K3", Required = false, Repeat = 10 };
        public SegmentNTE NTE { get; set; }
        public EdiDataItem SegmentNTE { get; set; }
            = new EdiDataItem { Name = "NTE", Required = false, Repeat = 20 };
        public SegmentCRC CRC { get; set; }
        public EdiDataItem SegmentCRC { get; set; }
            = new EdiDataItem { Name = "CRC", Required = false, Repeat = 1 };
        /// <summary>
        /// HI is the only segment in this file held in an EdiSegments collection rather than a
        /// single typed property. Its descriptor is Required with Repeat 20.
        /// </summary>
        public EdiSegments<SegmentHI> HI { get; set; }
        public EdiDataItem SegmentHI { get; set; }
            = new EdiDataItem { Name = "HI", Required = true, Repeat = 20 };
        public SegmentHCP HCP { get; set; }
        public EdiDataItem SegmentHCP { get; set; }
            = new EdiDataItem { Name = "HCP", Required = false, Repeat = 1 };
        /// <summary>
        /// Each child loop has an EdiLoops&lt;T&gt; collection whose name ends in s, and that is
        /// the name listed in _Sequence. It also has a descriptor instance of the loop class whose
        /// Name equals that class's LoopID, here L2310A.
        /// </summary>
        public EdiLoops<L2310A> L2310As { get; set; }
        public L2310A Loop2310A { get; set; }
            = new L2310A { Name = "L2310A", Required = false, Repeat = 1 };
        public EdiLoops<L2310B> L2310Bs { get; set; }
        public L2310B Loop2310B { get; set; }
            = new L2310B { Name = "L2310B", Required = false, Repeat = 1 };
        public EdiLoops<L2310C> L2310Cs { get; set; }
        public L2310C Loop2310C { get; set; }
            = new L2310C { Name = "L2310C", Required = false, Repeat = 1 };
        public EdiLoops<L2310D> L2310Ds { get; set; }
        public L2310D Loop2310D { get; set; }
            = new L2310D { Name = "L2310D", Required = false, Repeat = 1 };
        public EdiLoops<L2310E> L2310Es { get; set; }
        public L2310E Loop2310E { get; set; }
            = new L2310E { Name = "L2310E", Required = false, Repeat = 1 };
        public EdiLoops<L2310F> L2310Fs { get; set; }
        public L2310F Loop2310F { get; set; }
            = new L2310F { Name = "L2310F", Required = false, Repeat = 1 };
        public EdiLoops<L2320> L2320s { get; set; }
        /// <summary>
        /// Optional with Repeat 10. Creating this descriptor runs L2320's own initializers, so the
        /// nine L2330 descriptors are built along with it.
        /// </summary>
        public L2320 Loop2320 { get; set; }
            = new L2320 { Name = "L2320", Required = false, Repeat = 10 };
        public EdiLoops<L2400> L2400s { get; set; }
        /// <summary>
        /// The only Required child loop of L2300, with Repeat 999. Building this descriptor also
        /// builds the L2410, L2420A to L2420D and L2430 descriptors declared on L2400.
        /// </summary>
        public L2400 Loop2400 { get; set; }
            = new L2400 { Name = "L2400", Required = true, Repeat = 999 };

        public L2300() : base()
        {
            LoopID = "L2300";
            // Segments come first, in the order they are declared above. The child loops follow,
            // listed by their collection property names such as L2310As rather than by descriptor
            // Names such as L2310A.
            _Sequence = new System.Collections.Generic.List<string> 
                { "CLM", "DTP", "CL1", "PWK", "CN1", "AMT", "REF", 
                  "K3", "NTE", "CRC", "HI", "HCP", 
                  "L2310As", "L2310Bs", "L2310Cs", "L2310Ds", "L2310Es", "L2310Fs", 
                  "L2320s", "L2400s" };
        }
    }

    /// <summary>
    /// Three segments, NM1, PRV and REF, none of them marked Required. REF allows Repeat 4 and the
    /// other two allow 1.
    /// </summary>
    public class L2310A : EdiLoop, IDataItem
    {
        public SegmentNM1 NM1 { get; set; }
        public EdiDataItem SegmentNM1 { get; set; }
            = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
        public SegmentPRV PRV { get; set; }
        public EdiDataItem SegmentPRV { get; set; }
            = new EdiDataItem { Name = "PRV", Required = false, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = false, Repeat = 4 };

        public L2310A() : base()
        {
            LoopID = "L2310A";
            _Sequence = new System.Collections.Generic.List<string> 
                { "NM1", "PRV", "REF" };
        }
    }

    /// <summary>
    /// Two segments, NM1 then REF, both optional, with REF at Repeat 4. L2310C and L2310D declare
    /// the same items, flags and counts; only LoopID and the descriptor Name their parent assigns
    /// differ.
    /// </summary>
    public class L2310B : EdiLoop, IDataItem
    {
        public SegmentNM1 NM1 { get; set; }
        public EdiDataItem SegmentNM1 { get; set; }
            = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = false, Repeat = 4 };

        public L2310B() : base()
        {
            LoopID = "L2310B";
            _Sequence = new System.Collections.Generic.List<string> 
                { "NM1", "REF" };
        }
    }

    /// <summary>
    /// Same items, flags and repeat counts as L2310B; only the LoopID differs.
    /// </summary>
    public class L2310C : EdiLoop, IDataItem
    {
        public SegmentNM1 NM1 { get; set; }
        public EdiDataItem SegmentNM1 { get; set; }
            = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = false, Repeat = 4 };

        public L2310C() : base()
        {
            LoopID = "L2310C";
            _Sequence = new System.Collections.Generic.List<string> 
                { "NM1", "REF" };
        }
    }

    /// <summary>
    /// Same layout as L2310B and L2310C: optional NM1, then optional REF with Repeat 4.
    /// </summary>
    public class L2310D : EdiLoop, IDataItem
    {
        public SegmentNM1 NM1 { get; set; }
        public EdiDataItem SegmentNM1 { get; set; }
            = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = false, Repeat = 4 };

        public L2310D() : base()
        {
            LoopID = "L2310D";
            _Sequence = new System.Collections.Generic.List<string> 
                { "NM1", "REF" };
        }
    }

    /// <summary>
    /// NM1 is optional here while N3 and N4 after it are Required, so flags are set per item and do
    /// not depend on the first segment. REF is optional with Repeat 3.
    /// </summary>
    public class L2310E : EdiLoop, IDataItem
    {
        public SegmentNM1 NM1 { get; set; }
        public EdiDataItem SegmentNM1 { get; set; }
            = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
        public SegmentN3 N3 { get; set; }
        public EdiDataItem SegmentN3 { get; set; }
            = new EdiDataItem { Name = "N3", Required = true, Repeat = 1 };
        public SegmentN4 N4 { get; set; }
        public EdiDataItem SegmentN4 { get; set; }
            = new EdiDataItem { Name = "N4", Required = true, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = false, Repeat = 3 };

        public L2310E() : base()
        {
            LoopID = "L2310E";
            _Sequence = new System.Collections.Generic.List<string> 
                { "NM1", "N3", "N4", "REF" };
        }
    }

    /// <summary>
    /// NM1 and REF, both optional. REF allows Repeat 3, not the 4 used by L2310B to L2310D.
    /// </summary>
    public class L2310F : EdiLoop, IDataItem
    {
        public SegmentNM1 NM1 { get; set; }
        public EdiDataItem SegmentNM1 { get; set; }
            = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = false, Repeat = 3 };

        public L2310F() : base()
        {
            LoopID = "L2310F";
            _Sequence = new System.Collections.Generic.List<string> 
                { "NM1", "REF" };
        }
    }

    /// <summary>
    /// Seven segments, then nine child loops from L2330A to L2330I. OI is the only Required segment
    /// even though four optional segments precede it. L2330A and L2330B are the only Required child
    /// loops.
    /// </summary>
    public class L2320 : EdiLoop, IDataItem
    {
        public SegmentSBR SBR { get; set; }
        public EdiDataItem SegmentSBR { get; set; }
            = new EdiDataItem { Name = "SBR", Required = false, Repeat = 1 };
        public SegmentDMG DMG { get; set; }
        public EdiDataItem SegmentDMG { get; set; }
            = new EdiDataItem { Name = "DMG", Required = false, Repeat = 1 };
        public SegmentCAS CAS { get; set; }
        /// <summary>
        /// CAS allows Repeat 5 and AMT after it allows Repeat 3. Like the other segments here, each
        /// is held in one typed property.
        /// </summary>
        public EdiDataItem SegmentCAS { get; set; }
            = new EdiDataItem { Name = "CAS", Required = false, Repeat = 5 };
        public SegmentAMT AMT { get; set; }
        public EdiDataItem SegmentAMT { get; set; }
            = new EdiDataItem { Name = "AMT", Required = false, Repeat = 3 };
        public SegmentOI OI { get; set; }
        public EdiDataItem SegmentOI { get; set; }
            = new EdiDataItem { Name = "OI", Required = true, Repeat = 1 };
        public SegmentMIA MIA { get; set; }
        public EdiDataItem SegmentMIA { get; set; }
            = new EdiDataItem { Name = "MIA", Required = false, Repeat = 1 };
        public SegmentMOA MOA { get; set; }
        public EdiDataItem SegmentMOA { get; set; }
            = new EdiDataItem { Name = "MOA", Required = false, Repeat = 1 };
        public EdiLoops<L2330A> L2330As { get; set; }
        /// <summary>
        /// Each L2320 instance creates descriptors for L2330A through L2330I, all with Repeat 1.
        /// Only the first two are marked Required.
        /// </summary>
        public L2330A Loop2330A { get; set; }
            = new L2330A { Name = "L2330A", Required = true, Repeat = 1 };
        public EdiLoops<L2330B> L2330Bs { get; set; }
        public L2330B Loop2330B { get; set; }
            = new L2330B { Name = "L2330B", Required = true, Repeat = 1 };
        public EdiLoops<L2330C> L2330Cs { get; set; }
        public L2330C Loop2330C { get; set; }
            = new L2330C { Name = "L2330C", Required = false, Repeat = 1 };
        public EdiLoops<L2330D> L2330Ds { get; set; }
        public L2330D Loop2330D { get; set; }
            = new L2330D { Name = "L2330D", Required = false, Repeat = 1 };
        public EdiLoops<L2330E> L2330Es { get; set; }
        public L2330E Loop2330E { get; set; }
            = new L2330E { Name = "L2330E", Required = false, Repeat = 1 };
        public EdiLoops<L2330F> L2330Fs { get; set; }
        public L2330F Loop2330F { get; set; }
            = new L2330F { Name = "L2330F", Required = false, Repeat = 1 };
        public EdiLoops<L2330G> L2330Gs { get; set; }
        public L2330G Loop2330G { get; set; }
            = new L2330G { Name = "L2330G", Required = false, Repeat = 1 };
        public EdiLoops<L2330H> L2330Hs { get; set; }
        public L2330H Loop2330H { get; set; }
            = new L2330H { Name = "L2330H", Required = false, Repeat = 1 };
        public EdiLoops<L2330I> L2330Is { get; set; }
        public L2330I Loop2330I { get; set; }
            = new L2330I { Name = "L2330I", Required = false, Repeat = 1 };

        public L2320() : base()
        {
            LoopID = "L2320";
            // The seven segments in declared order, then the L2330 collections from L2330As to
            // L2330Is.
            _Sequence = new System.Collections.Generic.List<string> 
                { "SBR", "DMG", "CAS", "AMT", "OI", "MIA", "MOA", 
                  "L2330As", "L2330Bs", "L2330Cs", "L2330Ds", "L2330Es", 
                  "L2330Fs", "L2330Gs", "L2330Hs", "L2330Is" };
        }
    }

    /// <summary>
    /// Same layout and flags as L2010BB (NM1, N3, N4, REF, with NM1 and N4 Required), but REF
    /// allows Repeat 2 instead of 4.
    /// </summary>
    public class L2330A : EdiLoop, IDataItem
    {
        public SegmentNM1 NM1 { get; set; }
        public EdiDataItem SegmentNM1 { get; set; }
            = new EdiDataItem { Name = "NM1", Required = true, Repeat = 1 };
        public SegmentN3 N3 { get; set; }
        public EdiDataItem SegmentN3 { get; set; }
            = new EdiDataItem { Name = "N3", Required = false, Repeat = 1 };
        public SegmentN4 N4 { get; set; }
        public EdiDataItem SegmentN4 { get; set; }
            = new EdiDataItem { Name = "N4", Required = true, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = false, Repeat = 2 };

        public L2330A() : base()
        {
            LoopID = "L2330A";
            _Sequence = new System.Collections.Generic.List<string> 
                { "NM1", "N3", "N4", "REF" };
        }
    }

    /// <summary>
    /// Like L2330A, but with a DTP segment between N4 and REF. DTP is optional with Repeat 1, and
    /// REF is optional with Repeat 6.
    /// </summary>
    public class L2330B : EdiLoop, IDataItem
    {
        public SegmentNM1 NM1 { get; set; }
        public EdiDataItem SegmentNM1 { get; set; }
            = new EdiDataItem { Name = "NM1", Required = true, Repeat = 1 };
        public SegmentN3 N3 { get; set; }
        public EdiDataItem SegmentN3 { get; set; }
            = new EdiDataItem { Name = "N3", Required = false, Repeat = 1 };
        public SegmentN4 N4 { get; set; }
        public EdiDataItem SegmentN4 { get; set; }
            = new EdiDataItem { Name = "N4", Required = true, Repeat = 1 };
        public SegmentDTP DTP { get; set; }
        public EdiDataItem SegmentDTP { get; set; }
            = new EdiDataItem { Name = "DTP", Required = false, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = false, Repeat = 6 };

        public L2330B() : base()
        {
            // DTP sits between N4 and REF here, matching the declaration order of the properties
            // above.
            LoopID = "L2330B";
            _Sequence = new System.Collections.Generic.List<string> 
                { "NM1", "N3", "N4", "DTP", "REF" };
        }
    }

    /// <summary>
    /// From L2330C through L2330I, NM1 is optional but REF is Required, the reverse of the L2310
    /// loops where both are optional. Here REF allows Repeat 4.
    /// </summary>
    public class L2330C : EdiLoop, IDataItem
    {
        public SegmentNM1 NM1 { get; set; }
        public EdiDataItem SegmentNM1 { get; set; }
            = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = true, Repeat = 4 };

        public L2330C() : base()
        {
            LoopID = "L2330C";
            _Sequence = new System.Collections.Generic.List<string> 
                { "NM1", "REF" };
        }
    }

    /// <summary>
    /// Same items and flags as L2330C: optional NM1, Required REF with Repeat 4.
    /// </summary>
    public class L2330D : EdiLoop, IDataItem
    {
        public SegmentNM1 NM1 { get; set; }
        public EdiDataItem SegmentNM1 { get; set; }
            = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = true, Repeat = 4 };

        public L2330D() : base()
        {
            LoopID = "L2330D";
            _Sequence = new System.Collections.Generic.List<string> 
                { "NM1", "REF" };
        }
    }

    /// <summary>
    /// Same as L2330C and L2330D: optional NM1, Required REF with Repeat 4.
    /// </summary>
    public class L2330E : EdiLoop, IDataItem
    {
        public SegmentNM1 NM1 { get; set; }
        public EdiDataItem SegmentNM1 { get; set; }
            = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = true, Repeat = 4 };

        public L2330E() : base()
        {
            LoopID = "L2330E";
            _Sequence = new System.Collections.Generic.List<string> 
                { "NM1", "REF" };
        }
    }

    /// <summary>
    /// Optional NM1 and Required REF, with REF at Repeat 3 instead of 4.
    /// </summary>
    public class L2330F : EdiLoop, IDataItem
    {
        public SegmentNM1 NM1 { get; set; }
        public EdiDataItem SegmentNM1 { get; set; }
            = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = true, Repeat = 3 };

        public L2330F() : base()
        {
            LoopID = "L2330F";
            _Sequence = new System.Collections.Generic.List<string> 
                { "NM1", "REF" };
        }
    }

    /// <summary>
    /// Optional NM1 and Required REF with Repeat 4, the same counts as L2330C.
    /// </summary>
    public class L2330G : EdiLoop, IDataItem
    {
        public SegmentNM1 NM1 { get; set; }
        public EdiDataItem SegmentNM1 { get; set; }
            = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = true, Repeat = 4 };

        public L2330G() : base()
        {
            LoopID = "L2330G";
            _Sequence = new System.Collections.Generic.List<string> 
                { "NM1", "REF" };
        }
    }

    /// <summary>
    /// Optional NM1 and Required REF with Repeat 3, the same counts as L2330F.
    /// </summary>
    public class L2330H : EdiLoop, IDataItem
    {
        public SegmentNM1 NM1 { get; set; }
        public EdiDataItem SegmentNM1 { get; set; }
            = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = true, Repeat = 3 };

        public L2330H() : base()
        {
            LoopID = "L2330H";
            _Sequence = new System.Collections.Generic.List<string> 
                { "NM1", "REF" };
        }
    }

    /// <summary>
    /// Optional NM1 and Required REF with Repeat 2, the same REF count as L2330A.
    /// </summary>
    public class L2330I : EdiLoop, IDataItem
    {
        public SegmentNM1 NM1 { get; set; }
        public EdiDataItem SegmentNM1 { get; set; }
            = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = true, Repeat = 2 };

        public L2330I() : base()
        {
            LoopID = "L2330I";
            _Sequence = new System.Collections.Generic.List<string> 
                { "NM1", "REF" };
        }
    }

    /// <summary>
    /// Eight segments, then six kinds of child loop. LX and SV2, the first two segments, are the
    /// only Required items; no child loop here is Required.
    /// </summary>
    public class L2400 : EdiLoop, IDataItem
    {
        public SegmentLX LX { get; set; }
        public EdiDataItem SegmentLX { get; set; }
            = new EdiDataItem { Name = "LX", Required = true, Repeat = 1 };
        public SegmentSV2 SV2 { get; set; }
        public EdiDataItem SegmentSV2 { get; set; }
            = new EdiDataItem { Name = "SV2", Required = true, Repeat = 1 };
        public SegmentPWK PWK { get; set; }
        /// <summary>
        /// PWK allows Repeat 10, the same count as PWK on L2300. REF allows 3 and AMT allows 2
        /// further down.
        /// </summary>
        public EdiDataItem SegmentPWK { get; set; }
            = new EdiDataItem { Name = "PWK", Required = false, Repeat = 10 };
        public SegmentDTP DTP { get; set; }
        public EdiDataItem SegmentDTP { get; set; }
            = new EdiDataItem { Name = "DTP", Required = false, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = false, Repeat = 3 };
        public SegmentAMT AMT { get; set; }
        public EdiDataItem SegmentAMT { get; set; }
            = new EdiDataItem { Name = "AMT", Required = false, Repeat = 2 };
        public SegmentNTE NTE { get; set; }
        public EdiDataItem SegmentNTE { get; set; }
            = new EdiDataItem { Name = "NTE", Required = false, Repeat = 1 };
        public SegmentHCP HCP { get; set; }
        public EdiDataItem SegmentHCP { get; set; }
            = new EdiDataItem { Name = "HCP", Required = false, Repeat = 1 };
        public EdiLoops<L2410> L2410s { get; set; }
        public L2410 Loop2410 { get; set; }
            = new L2410 { Name = "L2410", Required = false, Repeat = 1 };
        public EdiLoops<L2420A> L2420As { get; set; }
        public L2420A Loop2420A { get; set; }
            = new L2420A { Name = "L2420A", Required = false, Repeat = 1 };
        public EdiLoops<L2420B> L2420Bs { get; set; }
        public L2420B Loop2420B { get; set; }
            = new L2420B { Name = "L2420B", Required = false, Repeat = 1 };
        public EdiLoops<L2420C> L2420Cs { get; set; }
        public L2420C Loop2420C { get; set; }
            = new L2420C { Name = "L2420C", Required = false, Repeat = 1 };
        public EdiLoops<L2420D> L2420Ds { get; set; }
        public L2420D Loop2420D { get; set; }
            = new L2420D { Name = "L2420D", Required = false, Repeat = 1 };
        public EdiLoops<L2430> L2430s { get; set; }
        /// <summary>
        /// L2430 allows Repeat 15, the highest count among L2400's child loops; the others each
        /// allow 1.
        /// </summary>
        public L2430 Loop2430 { get; set; }
            = new L2430 { Name = "L2430", Required = false, Repeat = 15 };

        public L2400() : base()
        {
            LoopID = "L2400";
            // Segments in declared order, then L2410s, the four L2420 collections and L2430s last.
            _Sequence = new System.Collections.Generic.List<string> 
                { "LX", "SV2", "PWK", "DTP", "REF", "AMT", "NTE", "HCP", 
                  "L2410s", "L2420As", "L2420Bs", "L2420Cs", "L2420Ds", "L2430s" };
        }
    }

    /// <summary>
    /// LIN is optional while CTP, which follows it, is Required. REF is optional with Repeat 1.
    /// </summary>
    public class L2410 : EdiLoop, IDataItem
    {
        public SegmentLIN LIN { get; set; }
        public EdiDataItem SegmentLIN { get; set; }
            = new EdiDataItem { Name = "LIN", Required = false, Repeat = 1 };
        public SegmentCTP CTP { get; set; }
        public EdiDataItem SegmentCTP { get; set; }
            = new EdiDataItem { Name = "CTP", Required = true, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = false, Repeat = 1 };

        public L2410() : base()
        {
            LoopID = "L2410";
            _Sequence = new System.Collections.Generic.List<string> 
                { "LIN", "CTP", "REF" };
        }
    }

    /// <summary>
    /// NM1 and REF, both optional, with REF at Repeat 20. L2420B, L2420C and L2420D repeat this
    /// layout exactly and differ only in LoopID.
    /// </summary>
    public class L2420A : EdiLoop, IDataItem
    {
        public SegmentNM1 NM1 { get; set; }
        public EdiDataItem SegmentNM1 { get; set; }
            = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = false, Repeat = 20 };

        public L2420A() : base()
        {
            LoopID = "L2420A";
            _Sequence = new System.Collections.Generic.List<string> 
                { "NM1", "REF" };
        }
    }

    /// <summary>
    /// Same layout as L2420A: optional NM1, then optional REF with Repeat 20.
    /// </summary>
    public class L2420B : EdiLoop, IDataItem
    {
        public SegmentNM1 NM1 { get; set; }
        public EdiDataItem SegmentNM1 { get; set; }
            = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = false, Repeat = 20 };

        public L2420B() : base()
        {
            LoopID = "L2420B";
            _Sequence = new System.Collections.Generic.List<string> 
                { "NM1", "REF" };
        }
    }

    /// <summary>
    /// Same layout as L2420A and L2420B; only the LoopID differs.
    /// </summary>
    public class L2420C : EdiLoop, IDataItem
    {
        public SegmentNM1 NM1 { get; set; }
        public EdiDataItem SegmentNM1 { get; set; }
            = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = false, Repeat = 20 };

        public L2420C() : base()
        {
            LoopID = "L2420C";
            _Sequence = new System.Collections.Generic.List<string> 
                { "NM1", "REF" };
        }
    }

    /// <summary>
    /// Same layout as the other L2420 loops: optional NM1, optional REF with Repeat 20.
    /// </summary>
    public class L2420D : EdiLoop, IDataItem
    {
        public SegmentNM1 NM1 { get; set; }
        public EdiDataItem SegmentNM1 { get; set; }
            = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = false, Repeat = 20 };

        public L2420D() : base()
        {
            LoopID = "L2420D";
            _Sequence = new System.Collections.Generic.List<string> 
                { "NM1", "REF" };
        }
    }

    /// <summary>
    /// Four segments, SVD, CAS, DTP and AMT, in that order. DTP is the only Required item, and CAS
    /// allows Repeat 5.
    /// </summary>
    public class L2430 : EdiLoop, IDataItem
    {
        public SegmentSVD SVD { get; set; }
        public EdiDataItem SegmentSVD { get; set; }
            = new EdiDataItem { Name = "SVD", Required = false, Repeat = 1 };
        public SegmentCAS CAS { get; set; }
        public EdiDataItem SegmentCAS { get; set; }
            = new EdiDataItem { Name = "CAS", Required = false, Repeat = 5 };
        public SegmentDTP DTP { get; set; }
        public EdiDataItem SegmentDTP { get; set; }
            = new EdiDataItem { Name = "DTP", Required = true, Repeat = 1 };
        public SegmentAMT AMT { get; set; }
        public EdiDataItem SegmentAMT { get; set; }
            = new EdiDataItem { Name = "AMT", Required = false, Repeat = 1 };

        public L2430() : base()
        {
            LoopID = "L2430";
            _Sequence = new System.Collections.Generic.List<string> 
                { "SVD", "CAS", "DTP", "AMT" };
        }
    }

    /// <summary>
    /// HL and PAT, both Required, followed by a Required L2010CA loop and a Required L2300 loop.
    /// Constructing it builds descriptors for every loop class in this file except L2010BB. No
    /// class here holds a descriptor of its own type or of a loop that contains it, so the chain of
    /// initializers ends. Adding such a descriptor would recurse until the stack overflows.
    /// </summary>
    public class L2000C : EdiLoop, IDataItem
    {
        public SegmentHL HL { get; set; }
        public EdiDataItem SegmentHL { get; set; }
            = new EdiDataItem { Name = "HL", Required = true, Repeat = 1 };
        public SegmentPAT PAT { get; set; }
        public EdiDataItem SegmentPAT { get; set; }
            = new EdiDataItem { Name = "PAT", Required = true, Repeat = 1 };
        public EdiLoops<L2010CA> L2010CAs { get; set; }
        public L2010CA Loop2010CA { get; set; }
            = new L2010CA { Name = "L2010CA", Required = true, Repeat = 1 };
        public EdiLoops<L2300> L2300s { get; set; }
        /// <summary>
        /// Repeat 100. The L2300 created here builds its own nested descriptors, so each L2000C
        /// allocates one descriptor for each loop class beneath L2300.
        /// </summary>
        public L2300 Loop2300 { get; set; }
            = new L2300 { Name = "L2300", Required = true, Repeat = 100 };

        public L2000C() : base()
        {
            LoopID = "L2000C";
            // L2010CAs comes before L2300s, matching the declaration order of their properties
            // above.
            _Sequence = new System.Collections.Generic.List<string> 
                { "HL", "PAT", "L2010CAs", "L2300s" };
        }
    }

    /// <summary>
    /// Unlike L2010BB, every segment except REF is Required, including N3 and the DMG segment
    /// inserted before REF. REF is optional with Repeat 1.
    /// </summary>
    public class L2010CA : EdiLoop, IDataItem
    {
        public SegmentNM1 NM1 { get; set; }
        public EdiDataItem SegmentNM1 { get; set; }
            = new EdiDataItem { Name = "NM1", Required = true, Repeat = 1 };
        public SegmentN3 N3 { get; set; }
        public EdiDataItem SegmentN3 { get; set; }
            = new EdiDataItem { Name = "N3", Required = true, Repeat = 1 };
        public SegmentN4 N4 { get; set; }
        public EdiDataItem SegmentN4 { get; set; }
            = new EdiDataItem { Name = "N4", Required = true, Repeat = 1 };
        public SegmentDMG DMG { get; set; }
        public EdiDataItem SegmentDMG { get; set; }
            = new EdiDataItem { Name = "DMG", Required = true, Repeat = 1 };
        public SegmentREF REF { get; set; }
        public EdiDataItem SegmentREF { get; set; }
            = new EdiDataItem { Name = "REF", Required = false, Repeat = 1 };

        public L2010CA() : base()
        {
            LoopID = "L2010CA";
            // DMG sits between N4 and REF, matching the declaration order of the properties above.
            _Sequence = new System.Collections.Generic.List<string> 
                { "NM1", "N3", "N4", "DMG", "REF" };
        }
    }
}
