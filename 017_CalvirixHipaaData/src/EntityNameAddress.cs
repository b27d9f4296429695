/*
 * Extends EntityName with the N3/N4 address, the DMG birth date and gender, and tax and secondary
 * IDs from REF segments. All of these are read from the same node after the base constructor has
 * parsed NM1. Fields are not preset to empty, so anything whose segment is missing stays null.
 * Gender is kept as the raw uppercased code rather than an enum.
 */
using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data
{
    public class EntityNameAddress : EntityName
    {
        public string Address { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Gender { get; set; }
        public DateTime? DOB { get; set; }
        public string TaxIdQualifier { get; set; }
        public string TaxId { get; set; }
        public string SecondaryIdQualifier { get; set; }
        public string SecondaryId { get; set; }

        public EntityNameAddress(clsNodeD ndRoot) : base(ndRoot)
        {
            if (ndRoot == null) return;

            clsNodeD nd;
            if ((nd = CUtil.LocateSegment(ndRoot, "N3")) != null)
            {
                Address = CUtil.GetDE(nd, 1);
                Address2 = CUtil.GetDE(nd, 2);
            }
            if ((nd = CUtil.LocateSegment(ndRoot, "N4")) != null)
            {
                City = CUtil.GetDE(nd, 1);
                State = CUtil.GetDE(nd, 2);
                Zip = CUtil.GetDE(nd, 3);
            }
            if ((nd = CUtil.LocateSegment(ndRoot, "DMG")) != null)
            {
                DOB = CUtil.GetDeAsDateTime(nd, 2);
                Gender = CUtil.GetDE(nd, 3).ToUpper();
            }
            // Scans every REF under the node. SY or EI fills the tax ID, 0B or 1G fills the
            // secondary ID, and other qualifiers are ignored. When two REFs map to the same slot,
            // the later one overwrites the earlier.
            List<clsNodeD> ndsREF = CUtil.LocateSegments(ndRoot, "REF");
            string sRefval;
            foreach (clsNodeD ndREF in ndsREF)
            {
                sRefval = CUtil.GetDE(ndREF, 1);
                switch (sRefval)
                {
                    case "SY":
                    case "EI":
                        TaxIdQualifier = sRefval;
                        TaxId = CUtil.GetDE(ndREF, 2);
                        break;
                    case "0B":
                    case "1G":
                        SecondaryIdQualifier = sRefval;
                        SecondaryId = CUtil.GetDE(ndREF, 2);
                        break;
                }
            }

        }

        #region get attributes
        public string FullAddress
        {
            get
            {
                // A null Address (no N3) yields an empty result even if N4 was found. With Address
                // "", City "TOWN", State "ST" and Zip "12345", the result is "TOWN, ST 12345".
                if (Address == null) return "";
                string s = Address;
                if (s.Length > 0)
                    s = s + ", ";
                s = s + City;
                if (!string.IsNullOrEmpty(City))
                    s = s + ", ";
                s = s + State;
                if (!string.IsNullOrEmpty(Zip))
                    s = s + " " + Zip;
                return s.Trim();
            }
        }
        #endregion
    }
}
