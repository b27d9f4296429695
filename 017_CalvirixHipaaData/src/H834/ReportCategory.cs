/*
 * Reads one 834 reporting-category loop: the LX assignment number, plus the name, REFs and
 * effective date from its first Loop 2750. It also formats them as a short summary.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.Segment;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.H834
{
	public class ReportCategory
	{
		public string AssignNumber { get; set; }
		public string ReportQualifier { get; set; }
		public string Name { get; set; }
		public List<REF> REFs { get; set; }
		public DTP EffectiveDate { get; set; }

		internal ReportCategory(clsNodeD ndRoot)
		{
			clsNodeD nd = CUtil.LocateSegment(ndRoot, "LX");
			if (nd != null)
			{
				AssignNumber = CUtil.GetDE(nd, 1);
			}

			var ndList = CUtil.FindNodes(ndRoot, "Loop 2750");
			foreach (clsNodeD ndChild in ndList)
			{
				nd = CUtil.LocateSegment(ndChild, "N1");
				if (nd != null)
				{
					ReportQualifier = CUtil.GetDE(nd, 1);
					Name = CUtil.GetDE(nd, 2);
				}
				REFs = Segments.Read(ndChild, "REF", REF.Create);
				EffectiveDate = Segments.ReadOne(ndChild, "DTP", DTP.Create);
				// Only the first Loop 2750 is read; any later one is ignored.
				break;
			}
		}

		/// <summary>
		/// Returns null when AssignNumber is empty. Otherwise it joins Name, the first REF as
		/// qualifier:ID and the effective date in "D" format; for example, Name "X" with a REF of
		/// ZZ and 9 and no date gives "X ZZ:9".
		/// </summary>
		public override string ToString()
		{
			string wRC = null;
			if (!string.IsNullOrEmpty(AssignNumber))
			{
				wRC = Name;
				if (REFs != null && REFs.Count > 0)
				{
					wRC += " " + REFs[0].IDQualifier + ":" + REFs[0].ID;
				}
				if (EffectiveDate != null)
					wRC += $" ({EffectiveDate.ToString("D")})";
			}
			return wRC;
		}
	}
}
