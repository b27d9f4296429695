/*
 * Holds the parsed contents of a purchase order: header fields, allowance/charge segments, parties
 * and line items. Each PoItem is built from one item segment, taking its fixed fields and up to
 * ten qualifier/code pairs. Destination pairs from SDQ segments passed to AddSDQ are grouped into
 * SdqDestination entries keyed by unit of measure and ID qualifier.
 */
namespace Calvirix.Edi.Parser.PO850
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// The constructor creates all three lists, so callers can Add to them without null checks.
    /// </summary>
    public class Edi850Data
    {
        // Header
        public string TSPurposeCode { get; set; } // 00: Original, 04: Change
        public string TypeCode { get; set; } // BK: Blanket Order, CF: Consolidate/Partial Order, KN: A/P Only Order, NE: New Order, SA: Stand-Alone Order
        public string Number { get; set; }
        public MyDate PoDate { get; set; }

        // Detail
        public List<EdiSegment> SACs { get; set; }
        public List<Party> Parties { get; set; }
        public List<PoItem> PoItems { get; set; }

        public Edi850Data()
        {
            SACs = new List<EdiSegment>();
            Parties = new List<Party>();
            PoItems = new List<PoItem>();
        }
    }

    /// <summary>
    /// Represents one group of destination qualifier/code pairs that share a unit of measure and ID
    /// qualifier. The constructor starts both strings as empty rather than null.
    /// </summary>
    public class SdqDestination
    {
        public string UoM { get; set; } // SDQ*CA*15*LT
        public string IDQualifier { get; set; } // United States FIPS County Code
        public List<QuoteCode> Destinations { get; set; }

        public SdqDestination()
        {
            UoM = "";
            IDQualifier = "";
            Destinations = new List<QuoteCode>();
        }
    }

    public class PoItem
    {
        public string ID { get; set; }
        public double? Qty { get; set; }
        public string UoM { get; set; } // CA - Case, CN - cans, EA - each
        public decimal? UnitPrice { get; set; }
        public string UnitPriceBasisCode { get; set; }
        public List<QuoteCode> Codes { get; set; }
        public List<QuoteCode> Descriptions { get; set; }
        public List<EdiSegment> CTPs { get; set; }
        public List<EdiSegment> SACs { get; set; }
        // There may be multiple SDQ segments, initially, but we'll consolidate all their contents into
        // Destinations; one shouldn't ever be inspecting the _SDQs record directly.
        private List<EdiSegment> _SDQs;
        public List<SdqDestination> Destinations { get; set; }

        /// <summary>
        /// Reads elements 1 to 5 into the item fields. It then reads up to ten qualifier/code pairs
        /// from elements 6 and 7, 8 and 9, and so on through 24 and 25.
        /// </summary>
        public PoItem(EdiSegment seg)
        {
            this.Descriptions = new List<QuoteCode>();
            this.CTPs = new List<EdiSegment>();
            this.SACs = new List<EdiSegment>();
            this._SDQs = new List<EdiSegment>();
            this.Destinations = new List<SdqDestination>();

            this.ID = seg[1];
            this.Qty = Util.string2Double(seg[2]);
            this.UoM = seg[3];
            this.UnitPrice = Util.string2Decimal(seg[4]);
            this.UnitPriceBasisCode = seg[5];

            // Codes is created just before the loop and every other list is created above, so the
            // early return below leaves no list null.
            this.Codes = new List<QuoteCode>();
            for (int i = 0; i < 10; i++)
            {
                // An empty qualifier ends the pairs. With element 6 "VP", element 7 "A1" and
                // element 8 empty, Codes gets one entry and the constructor returns.
                if (String.IsNullOrEmpty(seg[6 + 2 * i]))
                    return;

                QuoteCode c = new QuoteCode();
                c.Qualifier = seg[6 + 2 * i];
                c.Code = seg[6 + 2 * i + 1];
                this.Codes.Add(c);
            }
        }

        /// <summary>
        /// Joins each description code with a single space, then removes the trailing space. Codes
        /// "RED" and "LARGE" give "RED LARGE", and no descriptions give an empty string.
        /// </summary>
        public string Description2String()
        {
            StringBuilder sb = new StringBuilder();
            foreach (QuoteCode c in this.Descriptions)
            {
                sb.Append(c.Code + " ");
            }

            if (sb.Length > 0)
                sb.Remove(sb.Length - 1, 1);

            return sb.ToString();
        }

        /// <summary>
        /// Keeps the raw segment and merges its pairs into Destinations immediately, so
        /// Destinations is current after each call.
        /// </summary>
        public void AddSDQ(EdiSegment sdq)
        {
            _SDQs.Add(sdq);
            AddSdqDestinations(sdq);
        }

        private void AddSdqDestinations(EdiSegment sdq) {
            // Reuses a destination whose UoM and ID qualifier match elements 1 and 2 of the
            // segment. Only a newly created destination copies those elements in.
            SdqDestination dest = locateShippingDestination(sdq);
            if (dest == null) {
                dest = new SdqDestination();
                dest.UoM = sdq[1];
                dest.IDQualifier = sdq[2];
                Destinations.Add(dest);
            }

            // Pairs come from elements 3 and 4 up to elements 21 and 22, stopping at the first
            // empty qualifier.
            for (int i = 0; i < 10; i++) {
                String qualifier = sdq[3 + i * 2];
                if (string.IsNullOrEmpty(qualifier))
                    break;

                QuoteCode d = new QuoteCode();

                d.Qualifier = qualifier;
                d.Code = sdq[3 + i * 2 + 1];
                dest.Destinations.Add(d);
            }

            // This check runs after the new destination and its pairs have been added. When a
            // second UoM/qualifier combination arrives, the exception leaves both destinations in
            // Destinations.
            if (Destinations.Count > 1)
                throw new Exception("SDQ with two different ID Qualifiers is not supported.  Please contact us for more info.");
        }

        /// <summary>
        /// Walks every stored SDQ again and appends its pairs to the matching destination. It
        /// returns the same Destinations list object, not a copy.
        /// </summary>
        private List<SdqDestination> ShippingDestinations()
        {
            // For each SDQ in _SDQs, find the destination with the same
            // UoM and ID Qualifier (or add a new one) and add all its
            // qualifier/code pairs to it.
            foreach (EdiSegment sdq in _SDQs)
            {
                SdqDestination dest = locateShippingDestination(sdq);
                if (dest == null)
                {
                    // A destination created here keeps the empty UoM and IDQualifier set by the
                    // SdqDestination constructor.
                    dest = new SdqDestination();
                    Destinations.Add(dest);
                }

                for (int i = 0; i < 10; i++)
                {
                    String qualifier = sdq[3 + i * 2];
                    if (string.IsNullOrEmpty(qualifier))
                        break;

                    QuoteCode d = new QuoteCode();

                    d.Qualifier = qualifier;
                    d.Code = sdq[3 + i * 2 + 1];
                    dest.Destinations.Add(d);
                }
            }
            return Destinations;
        }

        /// <summary>
        /// Returns the first destination whose UoM and IDQualifier equal elements 1 and 2 of the
        /// segment under ordinal string comparison, or null when none matches.
        /// </summary>
        private SdqDestination locateShippingDestination(EdiSegment sdq)
        {
            foreach (SdqDestination dest in Destinations)
            {
                if (sdq[1] == dest.UoM && sdq[2] == dest.IDQualifier)
                    return dest;
            }

            return null;
        }
    }
}
