/*
 * Declares the shape of a set of EDI loops as classes derived from EdiLoop. Each class holds typed
 * properties for its segments and child-loop collections, plus a parallel set of descriptor
 * properties recording each item's name, whether it is required and how many times it may repeat.
 * Each constructor sets LoopID and fills _Sequence with item names in declaration order. The
 * strings in _Sequence match the typed property names (NM1, L2010AAs), not the descriptor property
 * names (SegmentNM1, Loop2010AA). A parent loop holds EdiLoops collections and one descriptor
 * instance of each child loop class, so constructing a parent also constructs each child's
 * descriptors and sequence.
 */
namespace Calvirix.Edi.GenLib.H837I
{
	/// <summary>
	/// Two-segment loop with NM1 then PER, both required; the PER descriptor allows two
	/// occurrences.
	/// </summary>
	public class L1000A : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentNM1 NM1 { get; set; }

		public SegmentPER PER { get; set; }

		#endregion Public Properties

		#region IDataItem members

		/// <summary>
		/// Descriptor Name is the same string as the typed property name and the _Sequence entry,
		/// so all three line up by name; Required = true with Repeat = 1 marks one required
		/// occurrence.
		/// </summary>
		public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem { Name = "NM1", Required = true, Repeat = 1 };
		public EdiDataItem SegmentPER { get; set; } = new EdiDataItem { Name = "PER", Required = true, Repeat = 2 };

		#endregion IDataItem members

		public L1000A()
		{
			LoopID = "L1000A";
			// _Sequence lists the item names in the order the typed properties are declared, NM1
			// before PER.
			_Sequence = new System.Collections.Generic.List<string>
			{
				"NM1",
				"PER",
			};
		}
	}

	/// <summary>
	/// Single-segment loop holding only a required NM1, so its _Sequence has one entry.
	/// </summary>
	public class L1000B : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentNM1 NM1 { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem { Name = "NM1", Required = true, Repeat = 1 };

		#endregion IDataItem members

		public L1000B()
		{
			LoopID = "L1000B";
			_Sequence = new System.Collections.Generic.List<string>
			{
				"NM1",
			};
		}
	}

	/// <summary>
	/// Parent loop whose three child loops are held as EdiLoops collections; HL is its only
	/// required segment, with PRV and CUR optional.
	/// </summary>
	public class L2000A : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentHL HL { get; set; }

		public SegmentPRV PRV { get; set; }

		public SegmentCUR CUR { get; set; }

		public EdiLoops<L2010AA> L2010AAs { get; set; }

		public EdiLoops<L2010AB> L2010ABs { get; set; }

		public EdiLoops<L2010AC> L2010ACs { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentHL { get; set; } = new EdiDataItem { Name = "HL", Required = true, Repeat = 1 };
		public EdiDataItem SegmentPRV { get; set; } = new EdiDataItem { Name = "PRV", Required = false, Repeat = 1 };
		public EdiDataItem SegmentCUR { get; set; } = new EdiDataItem { Name = "CUR", Required = false, Repeat = 1 };
		/// <summary>
		/// Loop descriptors are full instances of the child classes, so each L2000A built also
		/// builds one L2010AA, L2010AB and L2010AC, each with its own EdiDataItem descriptors and
		/// sequence; of the three, only L2010AA is marked required, and each has Repeat 1.
		/// </summary>
		public L2010AA Loop2010AA { get; set; } = new L2010AA { Name = "L2010AA", Required = true, Repeat = 1 };
		public L2010AB Loop2010AB { get; set; } = new L2010AB { Name = "L2010AB", Required = false, Repeat = 1 };
		public L2010AC Loop2010AC { get; set; } = new L2010AC { Name = "L2010AC", Required = false, Repeat = 1 };

		#endregion IDataItem members

		public L2000A()
		{
			LoopID = "L2000A";
			// Child-loop entries use the collection property names with a trailing s (L2010AAs),
			// not the descriptor Name values (L2010AA), and come after the three segments.
			_Sequence = new System.Collections.Generic.List<string>
			{
				"HL",
				"PRV",
				"CUR",
				"L2010AAs",
				"L2010ABs",
				"L2010ACs",
			};
		}
	}

	/// <summary>
	/// NM1, N3, N4 and REF are required; only PER, listed last, is optional, with Repeat 2.
	/// </summary>
	public class L2010AA : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentNM1 NM1 { get; set; }

		public SegmentN3 N3 { get; set; }

		public SegmentN4 N4 { get; set; }

		public SegmentREF REF { get; set; }

		public SegmentPER PER { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem { Name = "NM1", Required = true, Repeat = 1 };
		public EdiDataItem SegmentN3 { get; set; } = new EdiDataItem { Name = "N3", Required = true, Repeat = 1 };
		public EdiDataItem SegmentN4 { get; set; } = new EdiDataItem { Name = "N4", Required = true, Repeat = 1 };
		public EdiDataItem SegmentREF { get; set; } = new EdiDataItem { Name = "REF", Required = true, Repeat = 1 };
		public EdiDataItem SegmentPER { get; set; } = new EdiDataItem { Name = "PER", Required = false, Repeat = 2 };

		#endregion IDataItem members

		public L2010AA()
		{
			LoopID = "L2010AA";
			_Sequence = new System.Collections.Generic.List<string>
			{
				"NM1",
				"N3",
				"N4",
				"REF",
				"PER",
			};
		}
	}

	public class L2010AB : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentNM1 NM1 { get; set; }

		public SegmentN3 N3 { get; set; }

		public SegmentN4 N4 { get; set; }

		#endregion Public Properties

		#region IDataItem members

		/// <summary>
		/// NM1 is optional here even though it heads the sequence, while the N3 and N4 that follow
		/// it are required.
		/// </summary>
		public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
		public EdiDataItem SegmentN3 { get; set; } = new EdiDataItem { Name = "N3", Required = true, Repeat = 1 };
		public EdiDataItem SegmentN4 { get; set; } = new EdiDataItem { Name = "N4", Required = true, Repeat = 1 };

		#endregion IDataItem members

		public L2010AB()
		{
			LoopID = "L2010AB";
			_Sequence = new System.Collections.Generic.List<string>
			{
				"NM1",
				"N3",
				"N4",
			};
		}
	}

	public class L2010AC : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentNM1 NM1 { get; set; }

		public SegmentN3 N3 { get; set; }

		public SegmentN4 N4 { get; set; }

		public SegmentREF REF { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
		public EdiDataItem SegmentN3 { get; set; } = new EdiDataItem { Name = "N3", Required = true, Repeat = 1 };
		public EdiDataItem SegmentN4 { get; set; } = new EdiDataItem { Name = "N4", Required = true, Repeat = 1 };
		/// <summary>
		/// REF is the only item in L2010AC that may occur twice.
		/// </summary>
		public EdiDataItem SegmentREF { get; set; } = new EdiDataItem { Name = "REF", Required = false, Repeat = 2 };

		#endregion IDataItem members

		public L2010AC()
		{
			LoopID = "L2010AC";
			_Sequence = new System.Collections.Generic.List<string>
			{
				"NM1",
				"N3",
				"N4",
				"REF",
			};
		}
	}

	/// <summary>
	/// Parent loop holding HL and SBR, plus collections of L2010BA, L2010BB and L2300 children.
	/// </summary>
	public class L2000B : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentHL HL { get; set; }

		public SegmentSBR SBR { get; set; }

		public EdiLoops<L2010BA> L2010BAs { get; set; }

		public EdiLoops<L2010BB> L2010BBs { get; set; }

		public EdiLoops<L2300> L2300s { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentHL { get; set; } = new EdiDataItem { Name = "HL", Required = true, Repeat = 1 };
		public EdiDataItem SegmentSBR { get; set; } = new EdiDataItem { Name = "SBR", Required = true, Repeat = 1 };
		public L2010BA Loop2010BA { get; set; } = new L2010BA { Name = "L2010BA", Required = true, Repeat = 1 };
		public L2010BB Loop2010BB { get; set; } = new L2010BB { Name = "L2010BB", Required = true, Repeat = 1 };
		/// <summary>
		/// L2300 is optional here with Repeat 100, the largest repeat count in this namespace;
		/// constructing L2000B builds one L2300 instance for this descriptor.
		/// </summary>
		public L2300 Loop2300 { get; set; } = new L2300 { Name = "L2300", Required = false, Repeat = 100 };

		#endregion IDataItem members

		public L2000B()
		{
			LoopID = "L2000B";
			_Sequence = new System.Collections.Generic.List<string>
			{
				"HL",
				"SBR",
				"L2010BAs",
				"L2010BBs",
				"L2300s",
			};
		}
	}

	/// <summary>
	/// Only NM1 and N4 are required; N3, DMG and REF are optional, and REF allows two occurrences.
	/// </summary>
	public class L2010BA : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentNM1 NM1 { get; set; }

		public SegmentN3 N3 { get; set; }

		public SegmentN4 N4 { get; set; }

		public SegmentDMG DMG { get; set; }

		public SegmentREF REF { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem { Name = "NM1", Required = true, Repeat = 1 };
		public EdiDataItem SegmentN3 { get; set; } = new EdiDataItem { Name = "N3", Required = false, Repeat = 1 };
		public EdiDataItem SegmentN4 { get; set; } = new EdiDataItem { Name = "N4", Required = true, Repeat = 1 };
		public EdiDataItem SegmentDMG { get; set; } = new EdiDataItem { Name = "DMG", Required = false, Repeat = 1 };
		public EdiDataItem SegmentREF { get; set; } = new EdiDataItem { Name = "REF", Required = false, Repeat = 2 };

		#endregion IDataItem members

		public L2010BA()
		{
			LoopID = "L2010BA";
			_Sequence = new System.Collections.Generic.List<string>
			{
				"NM1",
				"N3",
				"N4",
				"DMG",
				"REF",
			};
		}
	}
}
