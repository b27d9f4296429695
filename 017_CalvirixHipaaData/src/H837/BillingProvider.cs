/*
 * Builds the billing-provider level of an 837 transaction from one HL node. It parses the billing,
 * pay-to and pay-to-plan provider loops, copies a taxonomy code from a qualifying PRV segment onto
 * the billing provider, and collects every subscriber HL whose parent is this HL. Formatting is
 * handed entirely to the billing provider.
 */
#region using

using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H837;

#endregion

namespace Calvirix.Hipaa.Data.H837
{
	public class BillingProvider : IFormattable
	{
		public C837 My837 { get; set; }

		public USProvider Provider { get; set; }   // Billing/pay-to/PCP

		public USProvider PayTo { get; set; }

		public USProvider PayToPlan { get; set; }

		// primary subscriber and additional subscriber
		public List<Subscriber> Subscribers { get; set; }  // Each HL/PL represents a insurance policy

		public BillingProvider(CHL bp, CST st)
		{
			clsNodeD BP = bp.DocNode;
			Provider = USProvider.Parse(BP, "Loop 2010AA");
			PayTo = USProvider.Parse(BP, "Loop 2010AB");
			PayToPlan = USProvider.Parse(BP, "Loop 2010AC");

			clsNodeD PRV = CUtil.LocateSegment(BP, "PRV");
			// The taxonomy is copied only when PRV01 is "BI" and PRV02 is "PXC"; any other PRV
			// leaves Provider.TaxonomyCode as parsed.
			if (PRV != null && CUtil.GetDE(PRV, 1) == "BI" && CUtil.GetDE(PRV, 2) == "PXC")
			{
				Provider.TaxonomyCode = CUtil.GetDE(PRV, 3);
			}

			Subscribers = new List<Subscriber>();
			// All HLs of the transaction set are scanned, so subscribers appear in the enumeration
			// order of st.HLXs.Values.
			foreach (CHL sub in st.HLXs.Values)
			{
				if (sub.ParentID == bp.MyID)
				{
					Subscribers.Add(new Subscriber(sub, st));
				}
			}
		}

		#region ToString

		public override string ToString()
		{
			return ToString("G");
		}

		public string ToString(string format)
		{
			return ToString(format, null);
		}

		public string ToString(string format, IFormatProvider formatProvider)
		{
			// Returns null when no billing provider was parsed, so callers must handle a null
			// string.
			if (Provider == null) return null;
			return Provider.ToString(format, formatProvider);
		}

		#endregion
	}
}
