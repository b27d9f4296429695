/*
 * Loads an EDI file and builds one C277STN for each ST in every GS of every ISA, then parses all
 * of them unless ParseData is false. ParseST builds and parses a single transaction.
 */
using Calvirix.Edi.Bin;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.H277STN
{
	class H277CAFile
	{
		public CEdiFile EdiFile { get; set; }
		public List<C277STN> H277s { get; set; } = new List<C277STN>();

		public H277CAFile(string file, bool ParseData = true)
		{
			EdiFile = new CEdiFile(file);

			// ST/SE
			foreach (CISA isa in EdiFile)
			{
				foreach (CGS gs in isa)
				{
					foreach (CST st in gs)
					{
						H277s.Add(new C277STN(st));
					}
				}
			}

			if (!ParseData)
				return;

			foreach (var st in H277s)
			{
				st.Parse();
			}
		}

		public static C277STN ParseST(CST st)
		{
			var H277ca = new C277STN(st);
			H277ca.Parse();
			return H277ca;
		}
	}
}
