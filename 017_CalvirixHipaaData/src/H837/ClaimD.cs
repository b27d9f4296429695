/*
 * Claim subclass that, after the base constructor, reads HI diagnosis codes and the seven provider
 * loops under "E Loops-Provider". It then builds other-subscriber objects from Loop 2320 and wraps
 * each base service-line node in a ServiceLineD.
 */
#region using

using System.Collections.Generic;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.Segment;

#endregion

namespace Calvirix.Hipaa.Data.H837
{
	public class ClaimD : Claim
	{
		public USProvider ReferringProvider { get; set; }
		public USProvider ReferringPrimaryCare { get; set; }
		public USProvider RenderingProvider { get; set; }
		public USProvider ServiceFacility { get; set; }
		public USProvider SupervisingProvider { get; set; }
		public USProvider AmbulancePickUpLocation { get; set; }
		public USProvider AmbulanceDropOffLocation { get; set; }

		public ClaimD(clsNodeD ndRoot) : base(ndRoot)
		{
			List<clsNodeD> HI = CUtil.LocateSegments(ndRoot, "HI");
			DiagCodes = parseHIs(HI, ndRoot.EdiFile.ComponentDeDelimiter);

			// Without this provider node, all seven provider properties stay null.
			var ndProvider = CUtil.FindNode(ndRoot, "E Loops-Provider");
			if (ndProvider != null)
			{
				var p3s = CUtil.FindNodes(ndProvider, "Loop 2310A");
				// Loop 2310A may repeat. Entity P3 fills ReferringPrimaryCare and DN fills
				// ReferringProvider. Other IDs are ignored, and a repeated ID keeps the last loop.
				foreach (var p3 in p3s)
				{
					var usp = USProvider.Create(p3);
					if (usp.Name.EntityID == "P3") { ReferringPrimaryCare = usp; continue; }
					if (usp.Name.EntityID == "DN") { ReferringProvider = usp; continue; }
				}
				RenderingProvider = USProvider.Parse(ndProvider, "Loop 2310B");
				ServiceFacility = USProvider.Parse(ndProvider, "Loop 2310C");
				SupervisingProvider = USProvider.Parse(ndProvider, "Loop 2310D");
				AmbulancePickUpLocation = USProvider.Parse(ndProvider, "Loop 2310E");
				AmbulanceDropOffLocation = USProvider.Parse(ndProvider, "Loop 2310F");
			}

			parseOtherSubscriber(ndRoot);

			foreach (clsNodeD nd in serviceLineNodes)
			{
				ServiceLines.Add(new ServiceLineD(nd));
			}
		}

		/// <summary>
		/// OtherSubscribers is always a new list, empty when the claim has no Loop 2320.
		/// </summary>
		private void parseOtherSubscriber(clsNodeD ndRoot)
		{
			OtherSubscribers = new List<OtherSubscriber>();
			var nds = CUtil.FindNodes(ndRoot, "Loop 2320");
			foreach (var nd in nds)
			{
				OtherSubscribers.Add(new OtherSubscriberD(nd));
			}
		}

	}
}
