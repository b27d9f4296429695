/*
 * Builds payee, payer, person and provider models from a parsed tree of loop nodes, using CUtil
 * segment lookups. Each type offers Parse, which finds a named child loop under a root and returns
 * null when the root or the loop is missing, and Create, which wraps a given node directly. Both
 * paths end in a private or protected constructor that reads name and address, REF identifiers
 * and, for a person, the DMG segment. Payer, person and provider implement IFormattable, and most
 * formats go to USEntity.EntityToString.
 */
using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data
{
	/// <summary>
	/// Wraps a provider built from the same node and adds delivery details from the RDM segment.
	/// The three delivery fields stay null when no RDM segment exists.
	/// </summary>
	public class USPayee
	{
		public USProvider Provider { get; set; }
		public string DeliveryMethod { get; set; }
		public string DeliveryName { get; set; }
		public string DeliveryNumber { get; set; }

		/// <summary>
		/// Returns null when the root is null or has no child loop with this name; otherwise it
		/// builds the payee from that child.
		/// </summary>
		public static USPayee Parse(clsNodeD ndRoot, string LoopName)
		{
			if (ndRoot != null)
			{
				var child = CUtil.FindNode(ndRoot, LoopName);
				if (child != null)
				{
					return new USPayee(child);
				}
			}
			return null;
		}

        public static USPayee Create(clsNodeD ndPayee)
        {
            return new USPayee(ndPayee);
        }

        /// <summary>
        /// The node is read twice: once as a provider for name, address and IDs, and once for RDM,
        /// whose elements 1 to 3 give method, name and number.
        /// </summary>
        private USPayee(clsNodeD ndRoot)
        {
			Provider = USProvider.Create(ndRoot);
			var rdmSeg = CUtil.LocateSegment(ndRoot, "RDM");
			if (rdmSeg != null)
			{
				DeliveryMethod = CUtil.GetDE(rdmSeg, 1);
				DeliveryName = CUtil.GetDE(rdmSeg, 2);
				DeliveryNumber = CUtil.GetDE(rdmSeg, 3);
			}
        }
	}

	public class USPayer : IFormattable
	{
		public static USPayer Parse(clsNodeD ndRoot, string LoopName)
		{
			if (ndRoot != null)
			{
				var child = CUtil.FindNode(ndRoot, LoopName);
				if (child != null)
				{
					return new USPayer(child);
				}
			}
			return null;
		}

        public static USPayer Create(clsNodeD ndPayer)
        {
            return new USPayer(ndPayer);
        }
        public USName Name { get; set; }
		public USAddress Address { get; set; }
		public QuoteCodes SecondaryIDs { get; set; }
		public USContact Contacts { get; set; }

		/// <summary>
		/// REF segments found under the loop node and REF segments under the node's Ref extension
		/// segment, when it exists, are added to one SecondaryIDs collection.
		/// </summary>
		private USPayer(clsNodeD ndRoot)
		{
			Name = new USName(ndRoot);
			Address = new USAddress(ndRoot);
			SecondaryIDs = new QuoteCodes();
			foreach (var seg in CUtil.LocateSegments(ndRoot, "REF"))
			{
				SecondaryIDs.Add(CUtil.GetDE(seg, 1), CUtil.GetDE(seg, 2));
			}
			// Let's pile in the ESegment REF
			var eRoot = CUtil.LocateESegment(ndRoot, "Ref");
			if (eRoot != null)
			{
				foreach (var seg in CUtil.LocateSegments(eRoot, "REF"))
				{
					SecondaryIDs.Add(CUtil.GetDE(seg, 1), CUtil.GetDE(seg, 2));
				}
			}

			Contacts = new USContact(ndRoot);
		}
        public string PriorAuthoID { get { return priorAutho(); } }
        public string ClaimCN { get { return claimCN(); } }
        public string PayerID { get { return getPayerID(); } }
        /// <summary>
        /// A G1 code wins over a 9F code wherever each one sits, because all codes are scanned for
        /// G1 before any is checked for 9F. Returns null when neither is present or SecondaryIDs is
        /// null.
        /// </summary>
        private string priorAutho()
        {
            var value = (string)null;

            if (SecondaryIDs != null)
            {
                foreach (var p in SecondaryIDs.Codes)
                {
                    if (p.Qualifier == "G1")
                    {
                        return p.Code;
                    }
                }

                foreach (var p in SecondaryIDs.Codes)
                {
                    if (p.Qualifier == "9F")
                    {
                        return p.Code;
                    }
                }
            }

            return value;
        }
        private string claimCN()
        {
            var value = (string)null;

            if (SecondaryIDs != null)
            {
                foreach (var p in SecondaryIDs.Codes)
                {
                    if (p.Qualifier == "F8")
                    {
                        return p.Code;
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// All codes are scanned, so a later 2U or NF replaces an earlier one. With 2U "A1" and NF
        /// "B2" the result is "2U:A1, NF:B2"; with only 2U it is "A1"; with only NF it is "B2";
        /// with neither it is null.
        /// </summary>
        private string getPayerID()
        {
            var primaryID = (string)null;
            var secondaryID = (string)null;

            var ids = SecondaryIDs?.Codes;
            if (ids != null)
            {
                foreach (var p in ids)
                {
                    switch (p.Qualifier)
                    {
                        case "2U":
                            primaryID = p.Code;
                            break;
                        case "NF":
                            secondaryID = p.Code;
                            break;
                    }
                }
            }

            if (primaryID != null)
            {
                return secondaryID != null
                    ? "2U:" + primaryID + ", NF:" + secondaryID
                    : primaryID;
            }

            return secondaryID;
        }

        public override string ToString()
		{
			return ToString("G");
		}

		public string ToString(string format)
		{
			return ToString(format, null);
		}

		/// <summary>
		/// All three overloads end here, and only format is passed on to EntityToString.
		/// </summary>
		public string ToString(string format, IFormatProvider formatProvider)
		{
			return USEntity.EntityToString(format, Name, Address);
		}
	}

	public class USPerson : IFormattable
	{
		public USName Name { get; set; }
		public USAddress Address { get; set; }

		/// <summary>
		/// True only when a DMG segment was found; Demo2String returns null otherwise.
		/// </summary>
		public bool HasDMG { get; set; }

		public DateTime? DOB { get; set; }
		public string Gender { get; set; }
		public string MaritalStatus { get; set; }
		public string RaceCode { get; set; }
		public QuoteCode RaceFromCodeset { get; set; }
		public string CitizenStatus { get; set; }
		public string CountryCode { get; set; }
		public QuoteCode RaceExtra { get; set; }

		public string SSN { get; set; }

		public static USPerson Parse(clsNodeD ndRoot, string LoopName)
		{
			if (ndRoot != null)
			{
				var child = CUtil.FindNode(ndRoot, LoopName);
				if (child != null)
				{
					return new USPerson(child);
				}
			}
			return null;
		}

		public static USPerson Create(clsNodeD ndPerson)
		{
			return new USPerson(ndPerson);
		}

		/// <summary>
		/// Maps DMG gender codes to labels for Demo2String; the keys are uppercase, matching the
		/// upper-cased Gender value.
		/// </summary>
		private Dictionary<string, string> _Gender = new Dictionary<string, string>() { { "M", "Male" }, { "F", "Female" }, { "U", "Unknown" } };
		// http://hl7.org/fhir/vs/marital-status
		private Dictionary<string, string> _Marry = new Dictionary<string, string>() { { "B", "Registered Domestic Partner" }, { "D", "Divorce" }, { "I", "Single" }, { "M", "Married" }, { "R", "Unreported" }, { "S", "Separated" }, { "U", "Unmarried" }, { "W", "Widowed" }, { "X", "Legally Separated" } };

		// L21 Citizen Status
		// Required.  This value signifies the patient's citizenship status.
		// 1 US Citizen
		// 2 Non-Resident Alien
		// 3 Resident Alien
		// 4 Illegal Alien
		// 5 Alien
		// 6 US Citizen - Non-Resident
		// 7 US Citizen - Resident
		// Required; Use only one value.
		private Dictionary<string, string> _Citizen = new Dictionary<string, string>() { { "1", "US Citizen" }, { "2", "Non-Resident Alien" }, { "3", "Resident Alien" }, { "4", "Illegal Alien" }, { "5", "Alien" }, { "6", "US Citizen - Non-Resident" }, { "7", "US Citizen - Resident" } };

		protected USPerson(clsNodeD ndRoot)
		{
            Name = new USName(ndRoot);
            Address = new USAddress(ndRoot);

            // Without a DMG segment, every demographic field keeps its default and HasDMG stays
            // false.
            var segDMG = CUtil.LocateSegment(ndRoot, "DMG");
            if (segDMG != null)
            {
                HasDMG = true;
                DOB = CUtil.GetDeAsDateTime(segDMG, 2);
                // Elements 3, 4, 6 and 7 are upper-cased before they are stored, so lookups
                // against the uppercase dictionary keys match lowercase input too.
                Gender = CUtil.GetDE(segDMG, 3).ToUpper();
                MaritalStatus = CUtil.GetDE(segDMG, 4).ToUpper();
                // Element 5 is a composite: component 1 is the race code, and components 2 and 3
                // form the codeset pair.
                RaceCode = CUtil.GetComponentDE(segDMG, 5, 1);
                RaceFromCodeset = new QuoteCode(CUtil.GetComponentDE(segDMG, 5, 2), CUtil.GetComponentDE(segDMG, 5, 3));
                CitizenStatus = CUtil.GetDE(segDMG, 6).ToUpper();
                CountryCode = CUtil.GetDE(segDMG, 7).ToUpper();
                // Elements 10 and 11 form the extra race pair; its Qualifier decides whether
                // Demo2String shows it.
                RaceExtra = new QuoteCode(CUtil.GetDE(segDMG, 10).ToUpper(),
                    CUtil.GetDE(segDMG, 11).ToUpper());
            }

            // Any REF with qualifier SY sets SSN, and when there are several, the last one wins.
            foreach (var segREF in CUtil.LocateSegments(ndRoot, "REF"))
            {
                var refQualifier = CUtil.GetDE(segREF, 1);
                if (refQualifier == "SY")
                {
                    SSN = CUtil.GetDE(segREF, 2);
                }
            }
        }

		public override string ToString()
		{
			return ToString("G");
		}

		public string ToString(string format)
		{
			return ToString(format, null);
		}

		/// <summary>
		/// "DOB" gives a fixed month/day/year string or null, "DEMO" gives the demographic summary,
		/// and any other format goes to EntityToString with name and address.
		/// </summary>
		public string ToString(string format, IFormatProvider formatProvider)
		{
			var value = (string)null;
			switch (format)
			{
				case "DOB":
					value = DOB.HasValue ? DOB.Value.ToString("MM/dd/yyyy") : null;
					break;
				case "DEMO":
					value = Demo2String();
					break;
				default:
					value = USEntity.EntityToString(format, Name, Address);
					break;
			}

			return value;
		}

		/// <summary>
		/// Starts with "Gender:" and appends each other item, after a comma, only when it is
		/// present. The birth date here uses the current culture's short-date pattern, unlike the
		/// fixed pattern of the DOB format.
		/// </summary>
		private string Demo2String()
		{
			if (!HasDMG) return null;
			var value = "Gender:" + CView.CodeLookup(_Gender, Gender);
			if (!string.IsNullOrEmpty(MaritalStatus))
			{
				value += ", Married: " + CView.CodeLookup(_Marry, MaritalStatus);
			}

			if (DOB.HasValue)
			{
				value += string.Format(", Birth: {0:d}", DOB.Value);
			}

			if (!string.IsNullOrEmpty(RaceCode))
			{
				value += ", Race: " + RaceCode;
			}

			if (!string.IsNullOrEmpty(CitizenStatus))
			{
				value += ", Citizen Status: " + CView.CodeLookup(_Citizen, CitizenStatus);
			}

			// The race collection item appears when the extra pair's qualifier is set, but it
			// prints the pair's code.
			if (!string.IsNullOrEmpty(RaceExtra?.Qualifier))
			{
				value += ", Race Collection Code: " + RaceExtra.Code;
			}
			return value;
		}
	}

	public class USProvider : IFormattable
	{
		public USName Name { get; set; }
		public USAddress Address { get; set; }
		public string TaxonomyCode { get; set; }
		public QuoteCode TaxID { get; set; }
		public string TIN { get; set; }
		public string SSN { get; set; }
		public QuoteCodes OtherIDs { get; set; }
		public USContact Contact { get; set; }
        public string NPI
        {
            get { return getNPI(); }
        }
		public static USProvider Parse(clsNodeD ndRoot, string LoopName)
		{
			if (ndRoot != null)
			{
				var child = CUtil.FindNode(ndRoot, LoopName);
				if (child != null)
				{
					return new USProvider(child);
				}
			}
			return null;
		}

		public static USProvider Create(clsNodeD ndProvider)
		{
			return new USProvider(ndProvider);
		}

		/// <summary>
		/// With an XX qualifier the bare code is returned; any other qualifier returns the IdCode's
		/// whole string form. A missing name or ID code gives an empty string, not null.
		/// </summary>
		private string getNPI()
		{
			if (Name != null && Name.IdCode != null)
			{
				return Name.IdCode.Qualifier != "XX"
					? Name.IdCode.ToString()
					: Name.IdCode.Code;
			}
			return "";
		}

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
			return USEntity.EntityToString(format, Name, Address);
		}

		/// <summary>
		/// Each REF with SY or EI becomes TaxID, with a later one replacing an earlier one, and
		/// also fills SSN or TIN. Every other qualifier goes to OtherIDs.
		/// </summary>
		private USProvider(clsNodeD ndRoot)
		{
			Name = new USName(ndRoot);
			Address = new USAddress(ndRoot);

			TaxonomyCode = "";
			OtherIDs = new QuoteCodes();
			foreach (var sg in CUtil.LocateSegments(ndRoot, "REF"))
			{
				var qualifier = CUtil.GetDE(sg, 1);
				if (qualifier == "SY" || qualifier == "EI")
				{
					TaxID = new QuoteCode(qualifier, CUtil.GetDE(sg, 2));
				}
				else
				{
					OtherIDs.Add(qualifier, CUtil.GetDE(sg, 2));
				}

				if (qualifier == "SY") { SSN = CUtil.GetDE(sg, 2); }
				if (qualifier == "EI") { TIN = CUtil.GetDE(sg, 2); }
			}

			Contact = new USContact(ndRoot);
		}
	}
}
