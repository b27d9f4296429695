/*
 * Declares further EDI loop classes in the same pattern: typed segment and child-loop properties,
 * descriptors carrying Name, Required and Repeat, and a constructor that sets LoopID and lists the
 * typed property names in _Sequence in declaration order. L2400 is the widest loop, mixing sixteen
 * segments (two held as EdiSegments collections) with eleven child-loop collections; L2000C is the
 * only other loop here with child loops. Loop descriptors are instances of the child classes, so
 * building an L2400 also builds an L2410, eight L2420 variants, an L2430 and an L2440. Those child
 * constructors create only EdiDataItem descriptors, so the nesting stops there.
 */
namespace Calvirix.Edi.GenLib.H837P
{
	/// <summary>
	/// Loop with required NM1 and N4 and optional N3 and REF, each allowed at most once.
	/// </summary>
	public class L2330A : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentNM1 NM1 { get; set; }

		public SegmentN3 N3 { get; set; }

		public SegmentN4 N4 { get; set; }

		public SegmentREF REF { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem { Name = "NM1", Required = true, Repeat = 1 };
		public EdiDataItem SegmentN3 { get; set; } = new EdiDataItem { Name = "N3", Required = false, Repeat = 1 };
		public EdiDataItem SegmentN4 { get; set; } = new EdiDataItem { Name = "N4", Required = true, Repeat = 1 };
		public EdiDataItem SegmentREF { get; set; } = new EdiDataItem { Name = "REF", Required = false, Repeat = 1 };

		#endregion IDataItem members

		public L2330A()
		{
			// LoopID takes the class name as its value, as in every loop class here.
			LoopID = "L2330A";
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
	/// Same items as L2330A, with an optional DTP placed between N4 and REF.
	/// </summary>
	public class L2330B : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentNM1 NM1 { get; set; }

		public SegmentN3 N3 { get; set; }

		public SegmentN4 N4 { get; set; }

		public SegmentDTP DTP { get; set; }

		public SegmentREF REF { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem { Name = "NM1", Required = true, Repeat = 1 };
		public EdiDataItem SegmentN3 { get; set; } = new EdiDataItem { Name = "N3", Required = false, Repeat = 1 };
		public EdiDataItem SegmentN4 { get; set; } = new EdiDataItem { Name = "N4", Required = true, Repeat = 1 };
		public EdiDataItem SegmentDTP { get; set; } = new EdiDataItem { Name = "DTP", Required = false, Repeat = 1 };
		/// <summary>
		/// REF allows six occurrences, more than in any other L2330 loop.
		/// </summary>
		public EdiDataItem SegmentREF { get; set; } = new EdiDataItem { Name = "REF", Required = false, Repeat = 6 };

		#endregion IDataItem members

		public L2330B()
		{
			LoopID = "L2330B";
			_Sequence = new System.Collections.Generic.List<string>
			{
				"NM1",
				"N3",
				"N4",
				"DTP",
				"REF",
			};
		}
	}

	/// <summary>
	/// Two-item loop where NM1 is optional and REF is required with up to three occurrences;
	/// L2330D, L2330E and L2330F declare the same items and rules, differing only in LoopID.
	/// </summary>
	public class L2330C : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentNM1 NM1 { get; set; }

		public SegmentREF REF { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
		public EdiDataItem SegmentREF { get; set; } = new EdiDataItem { Name = "REF", Required = true, Repeat = 3 };

		#endregion IDataItem members

		public L2330C()
		{
			LoopID = "L2330C";
			_Sequence = new System.Collections.Generic.List<string>
			{
				"NM1",
				"REF",
			};
		}
	}

	public class L2330D : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentNM1 NM1 { get; set; }

		public SegmentREF REF { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
		public EdiDataItem SegmentREF { get; set; } = new EdiDataItem { Name = "REF", Required = true, Repeat = 3 };

		#endregion IDataItem members

		public L2330D()
		{
			LoopID = "L2330D";
			_Sequence = new System.Collections.Generic.List<string>
			{
				"NM1",
				"REF",
			};
		}
	}

	public class L2330E : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentNM1 NM1 { get; set; }

		public SegmentREF REF { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
		public EdiDataItem SegmentREF { get; set; } = new EdiDataItem { Name = "REF", Required = true, Repeat = 3 };

		#endregion IDataItem members

		public L2330E()
		{
			LoopID = "L2330E";
			_Sequence = new System.Collections.Generic.List<string>
			{
				"NM1",
				"REF",
			};
		}
	}

	public class L2330F : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentNM1 NM1 { get; set; }

		public SegmentREF REF { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
		public EdiDataItem SegmentREF { get; set; } = new EdiDataItem { Name = "REF", Required = true, Repeat = 3 };

		#endregion IDataItem members

		public L2330F()
		{
			LoopID = "L2330F";
			_Sequence = new System.Collections.Generic.List<string>
			{
				"NM1",
				"REF",
			};
		}
	}

	/// <summary>
	/// Same two items as L2330C, but REF allows only two occurrences.
	/// </summary>
	public class L2330G : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentNM1 NM1 { get; set; }

		public SegmentREF REF { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
		public EdiDataItem SegmentREF { get; set; } = new EdiDataItem { Name = "REF", Required = true, Repeat = 2 };

		#endregion IDataItem members

		public L2330G()
		{
			LoopID = "L2330G";
			_Sequence = new System.Collections.Generic.List<string>
			{
				"NM1",
				"REF",
			};
		}
	}

	/// <summary>
	/// Loop that mixes single typed segments, EdiSegments collections for DTP and REF, and eleven
	/// EdiLoops child collections; LX and SV1 are its only required items.
	/// </summary>
	public class L2400 : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentLX LX { get; set; }

		public SegmentSV1 SV1 { get; set; }

		public SegmentSV5 SV5 { get; set; }

		public SegmentPWK PWK { get; set; }

		public SegmentCR1 CR1 { get; set; }

		public SegmentCR3 CR3 { get; set; }

		public SegmentCRC CRC { get; set; }

		/// <summary>
		/// DTP is held as a collection of segments, and its descriptor allows up to 35 occurrences.
		/// </summary>
		public EdiSegments<SegmentDTP> DTP { get; set; }

		public SegmentMEA MEA { get; set; }

		public SegmentCN1 CN1 { get; set; }

		/// <summary>
		/// REF is likewise a collection, and its descriptor allows up to 19 occurrences.
		/// </summary>
		public EdiSegments<SegmentREF> REF { get; set; }

		public SegmentAMT AMT { get; set; }

		public SegmentK3 K3 { get; set; }

		public SegmentNTE NTE { get; set; }

		public SegmentPS1 PS1 { get; set; }

		public SegmentHCP HCP { get; set; }

		public EdiLoops<L2410> L2410s { get; set; }

		public EdiLoops<L2420A> L2420As { get; set; }

		public EdiLoops<L2420B> L2420Bs { get; set; }

		public EdiLoops<L2420C> L2420Cs { get; set; }

		public EdiLoops<L2420D> L2420Ds { get; set; }

		public EdiLoops<L2420E> L2420Es { get; set; }

		public EdiLoops<L2420F> L2420Fs { get; set; }

		public EdiLoops<L2420G> L2420Gs { get; set; }

		public EdiLoops<L2420H> L2420Hs { get; set; }

		public EdiLoops<L2430> L2430s { get; set; }

		public EdiLoops<L2440> L2440s { get; set; }

		#endregion Public Properties

		#region IDataItem members

		/// <summary>
		/// Segment descriptors follow the same order as the typed properties and the first sixteen
		/// _Sequence entries, so keeping them aligned means adding a segment in all three places at
		/// the matching position.
		/// </summary>
		public EdiDataItem SegmentLX { get; set; } = new EdiDataItem { Name = "LX", Required = true, Repeat = 1 };
		public EdiDataItem SegmentSV1 { get; set; } = new EdiDataItem { Name = "SV1", Required = true, Repeat = 1 };
		public EdiDataItem SegmentSV5 { get; set; } = new EdiDataItem { Name = "SV5", Required = false, Repeat = 1 };
		/// <summary>
		/// PWK allows eleven occurrences and K3 ten, the largest counts among the segments after
		/// DTP and REF.
		/// </summary>
		public EdiDataItem SegmentPWK { get; set; } = new EdiDataItem { Name = "PWK", Required = false, Repeat = 11 };
		public EdiDataItem SegmentCR1 { get; set; } = new EdiDataItem { Name = "CR1", Required = false, Repeat = 1 };
		public EdiDataItem SegmentCR3 { get; set; } = new EdiDataItem { Name = "CR3", Required = false, Repeat = 1 };
		public EdiDataItem SegmentCRC { get; set; } = new EdiDataItem { Name = "CRC", Required = false, Repeat = 5 };
		public EdiDataItem SegmentDTP { get; set; } = new EdiDataItem { Name = "DTP", Required = false, Repeat = 35 };
		public EdiDataItem SegmentMEA { get; set; } = new EdiDataItem { Name = "MEA", Required = false, Repeat = 5 };
		public EdiDataItem SegmentCN1 { get; set; } = new EdiDataItem { Name = "CN1", Required = false, Repeat = 1 };
		public EdiDataItem SegmentREF { get; set; } = new EdiDataItem { Name = "REF", Required = false, Repeat = 19 };
		public EdiDataItem SegmentAMT { get; set; } = new EdiDataItem { Name = "AMT", Required = false, Repeat = 2 };
		public EdiDataItem SegmentK3 { get; set; } = new EdiDataItem { Name = "K3", Required = false, Repeat = 10 };
		public EdiDataItem SegmentNTE { get; set; } = new EdiDataItem { Name = "NTE", Required = false, Repeat = 2 };
		public EdiDataItem SegmentPS1 { get; set; } = new EdiDataItem { Name = "PS1", Required = false, Repeat = 1 };
		public EdiDataItem SegmentHCP { get; set; } = new EdiDataItem { Name = "HCP", Required = false, Repeat = 1 };
		/// <summary>
		/// Each child-loop descriptor here is a new child instance; L2410 and L2430 allow 25
		/// repeats and L2440 allows five, while the eight L2420 variants allow one each.
		/// </summary>
		public L2410 Loop2410 { get; set; } = new L2410 { Name = "L2410", Required = false, Repeat = 25 };
		public L2420A Loop2420A { get; set; } = new L2420A { Name = "L2420A", Required = false, Repeat = 1 };
		public L2420B Loop2420B { get; set; } = new L2420B { Name = "L2420B", Required = false, Repeat = 1 };
		public L2420C Loop2420C { get; set; } = new L2420C { Name = "L2420C", Required = false, Repeat = 1 };
		public L2420D Loop2420D { get; set; } = new L2420D { Name = "L2420D", Required = false, Repeat = 1 };
		public L2420E Loop2420E { get; set; } = new L2420E { Name = "L2420E", Required = false, Repeat = 1 };
		public L2420F Loop2420F { get; set; } = new L2420F { Name = "L2420F", Required = false, Repeat = 1 };
		public L2420G Loop2420G { get; set; } = new L2420G { Name = "L2420G", Required = false, Repeat = 1 };
		public L2420H Loop2420H { get; set; } = new L2420H { Name = "L2420H", Required = false, Repeat = 1 };
		public L2430 Loop2430 { get; set; } = new L2430 { Name = "L2430", Required = false, Repeat = 25 };
		public L2440 Loop2440 { get; set; } = new L2440 { Name = "L2440", Required = false, Repeat = 5 };

		#endregion IDataItem members

		/// <summary>
		/// Property initializers run before this body, so all 27 descriptors, including the eleven
		/// child loop instances, already exist when LoopID and _Sequence are set.
		/// </summary>
		public L2400()
		{
			LoopID = "L2400";
			// The sixteen segment names come first, then the eleven loop collection names with
			// their trailing s, in the order the properties are declared.
			_Sequence = new System.Collections.Generic.List<string>
			{
				"LX",
				"SV1",
				"SV5",
				"PWK",
				"CR1",
				"CR3",
				"CRC",
				"DTP",
				"MEA",
				"CN1",
				"REF",
				"AMT",
				"K3",
				"NTE",
				"PS1",
				"HCP",
				"L2410s",
				"L2420As",
				"L2420Bs",
				"L2420Cs",
				"L2420Ds",
				"L2420Es",
				"L2420Fs",
				"L2420Gs",
				"L2420Hs",
				"L2430s",
				"L2440s",
			};
		}
	}

	/// <summary>
	/// LIN is optional while the CTP after it is required; REF is optional and allowed once.
	/// </summary>
	public class L2410 : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentLIN LIN { get; set; }

		public SegmentCTP CTP { get; set; }

		public SegmentREF REF { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentLIN { get; set; } = new EdiDataItem { Name = "LIN", Required = false, Repeat = 1 };
		public EdiDataItem SegmentCTP { get; set; } = new EdiDataItem { Name = "CTP", Required = true, Repeat = 1 };
		public EdiDataItem SegmentREF { get; set; } = new EdiDataItem { Name = "REF", Required = false, Repeat = 1 };

		#endregion IDataItem members

		public L2410()
		{
			LoopID = "L2410";
			_Sequence = new System.Collections.Generic.List<string>
			{
				"LIN",
				"CTP",
				"REF",
			};
		}
	}

	/// <summary>
	/// Loop with optional NM1, PRV and REF; REF allows up to twenty occurrences, as in L2420B,
	/// L2420D, L2420E and L2420F.
	/// </summary>
	public class L2420A : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentNM1 NM1 { get; set; }

		public SegmentPRV PRV { get; set; }

		public SegmentREF REF { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
		public EdiDataItem SegmentPRV { get; set; } = new EdiDataItem { Name = "PRV", Required = false, Repeat = 1 };
		public EdiDataItem SegmentREF { get; set; } = new EdiDataItem { Name = "REF", Required = false, Repeat = 20 };

		#endregion IDataItem members

		public L2420A()
		{
			LoopID = "L2420A";
			_Sequence = new System.Collections.Generic.List<string>
			{
				"NM1",
				"PRV",
				"REF",
			};
		}
	}

	/// <summary>
	/// Two optional items, NM1 and REF with twenty repeats; L2420D and L2420F declare the same
	/// items and rules under their own LoopID.
	/// </summary>
	public class L2420B : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentNM1 NM1 { get; set; }

		public SegmentREF REF { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
		public EdiDataItem SegmentREF { get; set; } = new EdiDataItem { Name = "REF", Required = false, Repeat = 20 };

		#endregion IDataItem members

		public L2420B()
		{
			LoopID = "L2420B";
			_Sequence = new System.Collections.Generic.List<string>
			{
				"NM1",
				"REF",
			};
		}
	}

	/// <summary>
	/// N3 and N4 are required, but the NM1 before them is optional; REF allows three occurrences.
	/// </summary>
	public class L2420C : EdiLoop, IDataItem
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
		public EdiDataItem SegmentREF { get; set; } = new EdiDataItem { Name = "REF", Required = false, Repeat = 3 };

		#endregion IDataItem members

		public L2420C()
		{
			LoopID = "L2420C";
			_Sequence = new System.Collections.Generic.List<string>
			{
				"NM1",
				"N3",
				"N4",
				"REF",
			};
		}
	}

	public class L2420D : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentNM1 NM1 { get; set; }

		public SegmentREF REF { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
		public EdiDataItem SegmentREF { get; set; } = new EdiDataItem { Name = "REF", Required = false, Repeat = 20 };

		#endregion IDataItem members

		public L2420D()
		{
			LoopID = "L2420D";
			_Sequence = new System.Collections.Generic.List<string>
			{
				"NM1",
				"REF",
			};
		}
	}

	/// <summary>
	/// Largest of the L2420 variants, with five items; N4 is its only required segment, and PER
	/// comes last, after REF.
	/// </summary>
	public class L2420E : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentNM1 NM1 { get; set; }

		public SegmentN3 N3 { get; set; }

		public SegmentN4 N4 { get; set; }

		public SegmentREF REF { get; set; }

		public SegmentPER PER { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
		public EdiDataItem SegmentN3 { get; set; } = new EdiDataItem { Name = "N3", Required = false, Repeat = 1 };
		public EdiDataItem SegmentN4 { get; set; } = new EdiDataItem { Name = "N4", Required = true, Repeat = 1 };
		public EdiDataItem SegmentREF { get; set; } = new EdiDataItem { Name = "REF", Required = false, Repeat = 20 };
		public EdiDataItem SegmentPER { get; set; } = new EdiDataItem { Name = "PER", Required = false, Repeat = 1 };

		#endregion IDataItem members

		public L2420E()
		{
			LoopID = "L2420E";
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

	public class L2420F : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentNM1 NM1 { get; set; }

		public SegmentREF REF { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
		public EdiDataItem SegmentREF { get; set; } = new EdiDataItem { Name = "REF", Required = false, Repeat = 20 };

		#endregion IDataItem members

		public L2420F()
		{
			LoopID = "L2420F";
			_Sequence = new System.Collections.Generic.List<string>
			{
				"NM1",
				"REF",
			};
		}
	}

	/// <summary>
	/// NM1 is optional while N3 and N4 are required; L2420H declares the same items and rules.
	/// </summary>
	public class L2420G : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentNM1 NM1 { get; set; }

		public SegmentN3 N3 { get; set; }

		public SegmentN4 N4 { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
		public EdiDataItem SegmentN3 { get; set; } = new EdiDataItem { Name = "N3", Required = true, Repeat = 1 };
		public EdiDataItem SegmentN4 { get; set; } = new EdiDataItem { Name = "N4", Required = true, Repeat = 1 };

		#endregion IDataItem members

		public L2420G()
		{
			LoopID = "L2420G";
			_Sequence = new System.Collections.Generic.List<string>
			{
				"NM1",
				"N3",
				"N4",
			};
		}
	}

	public class L2420H : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentNM1 NM1 { get; set; }

		public SegmentN3 N3 { get; set; }

		public SegmentN4 N4 { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentNM1 { get; set; } = new EdiDataItem { Name = "NM1", Required = false, Repeat = 1 };
		public EdiDataItem SegmentN3 { get; set; } = new EdiDataItem { Name = "N3", Required = true, Repeat = 1 };
		public EdiDataItem SegmentN4 { get; set; } = new EdiDataItem { Name = "N4", Required = true, Repeat = 1 };

		#endregion IDataItem members

		public L2420H()
		{
			LoopID = "L2420H";
			_Sequence = new System.Collections.Generic.List<string>
			{
				"NM1",
				"N3",
				"N4",
			};
		}
	}

	/// <summary>
	/// DTP is the only required segment, even though SVD and CAS precede it; CAS allows five
	/// occurrences.
	/// </summary>
	public class L2430 : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentSVD SVD { get; set; }

		public SegmentCAS CAS { get; set; }

		public SegmentDTP DTP { get; set; }

		public SegmentAMT AMT { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentSVD { get; set; } = new EdiDataItem { Name = "SVD", Required = false, Repeat = 1 };
		public EdiDataItem SegmentCAS { get; set; } = new EdiDataItem { Name = "CAS", Required = false, Repeat = 5 };
		public EdiDataItem SegmentDTP { get; set; } = new EdiDataItem { Name = "DTP", Required = true, Repeat = 1 };
		public EdiDataItem SegmentAMT { get; set; } = new EdiDataItem { Name = "AMT", Required = false, Repeat = 1 };

		#endregion IDataItem members

		public L2430()
		{
			LoopID = "L2430";
			_Sequence = new System.Collections.Generic.List<string>
			{
				"SVD",
				"CAS",
				"DTP",
				"AMT",
			};
		}
	}

	/// <summary>
	/// Two-item loop with an optional LQ, then a required FRM.
	/// </summary>
	public class L2440 : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentLQ LQ { get; set; }

		public SegmentFRM FRM { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentLQ { get; set; } = new EdiDataItem { Name = "LQ", Required = false, Repeat = 1 };
		/// <summary>
		/// FRM may occur up to 99 times, the largest segment repeat count in this namespace.
		/// </summary>
		public EdiDataItem SegmentFRM { get; set; } = new EdiDataItem { Name = "FRM", Required = true, Repeat = 99 };

		#endregion IDataItem members

		public L2440()
		{
			LoopID = "L2440";
			_Sequence = new System.Collections.Generic.List<string>
			{
				"LQ",
				"FRM",
			};
		}
	}

	/// <summary>
	/// Parent loop with required HL and PAT, plus collections of L2010CA and L2300 children.
	/// </summary>
	public class L2000C : EdiLoop, IDataItem
	{
		#region Public Properties

		public SegmentHL HL { get; set; }

		public SegmentPAT PAT { get; set; }

		public EdiLoops<L2010CA> L2010CAs { get; set; }

		public EdiLoops<L2300> L2300s { get; set; }

		#endregion Public Properties

		#region IDataItem members

		public EdiDataItem SegmentHL { get; set; } = new EdiDataItem { Name = "HL", Required = true, Repeat = 1 };
		public EdiDataItem SegmentPAT { get; set; } = new EdiDataItem { Name = "PAT", Required = true, Repeat = 1 };
		public L2010CA Loop2010CA { get; set; } = new L2010CA { Name = "L2010CA", Required = true, Repeat = 1 };
		/// <summary>
		/// L2300 is required here with up to 100 repeats, whereas L2000B in the H837I namespace
		/// marks the same loop name optional; each L2000C construction also builds one L2300
		/// instance for this descriptor.
		/// </summary>
		public L2300 Loop2300 { get; set; } = new L2300 { Name = "L2300", Required = true, Repeat = 100 };

		#endregion IDataItem members

		public L2000C()
		{
			LoopID = "L2000C";
			// The two segments come before the two child collections, which are named with their
			// trailing s.
			_Sequence = new System.Collections.Generic.List<string>
			{
				"HL",
				"PAT",
				"L2010CAs",
				"L2300s",
			};
		}
	}

	/// <summary>
	/// Same items as L2010BA in the H837I namespace, but here N4 is optional as well, leaving NM1
	/// as the only required segment.
	/// </summary>
	public class L2010CA : EdiLoop, IDataItem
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
		public EdiDataItem SegmentN4 { get; set; } = new EdiDataItem { Name = "N4", Required = false, Repeat = 1 };
		public EdiDataItem SegmentDMG { get; set; } = new EdiDataItem { Name = "DMG", Required = false, Repeat = 1 };
		/// <summary>
		/// REF allows two occurrences; every other item here is allowed at most once.
		/// </summary>
		public EdiDataItem SegmentREF { get; set; } = new EdiDataItem { Name = "REF", Required = false, Repeat = 2 };

		#endregion IDataItem members

		public L2010CA()
		{
			LoopID = "L2010CA";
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
