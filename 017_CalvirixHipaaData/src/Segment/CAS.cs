/*
 * Turns CAS adjustment segments into one flat list of PmtAdjustment entries. ParseAdjustments
 * walks the nodes in order, parseCAS reads a segment's group code and its repeating reason, amount
 * and quantity triples, and parseAdjustment reads a single triple. Every adjustment from a segment
 * carries that segment's group code, and the private constructor keeps the class from being
 * instantiated.
 */
using Calvirix.Edi.Bin;
using System.Collections.Generic;
using System.Globalization;
using Calvirix.Hipaa.Data;

namespace Calvirix.Hipaa.Data.Segment
{
    internal class CAS
    {
        #region Constructors ----

        private CAS()
        {
        }

        #endregion

        // Public methods -----------------------------------------------------------------

        public static List<PmtAdjustment> ParseAdjustments(List<clsNodeD> ndCASs)
        {
            // A null list, or nodes that hold no reason codes, give an empty list, never null.
            var adjustments = new List<PmtAdjustment>();

            if (ndCASs != null)
            {
                foreach (var ndCAS in ndCASs)
                {
                    foreach (var adj in parseCAS(ndCAS))
                        adjustments.Add(adj);
                }
            }

            return adjustments;
        }

        // Private methods ---------------------------------------------------

        private static List<PmtAdjustment> parseCAS(clsNodeD ndCAS)
        {
            var adjustments = new List<PmtAdjustment>();

            if (ndCAS != null)
            {
                string groupCode = CUtil.GetDE(ndCAS, 1);

                // Up to six triples start at elements 2, 5, 8, 11, 14 and 17, so for i = 2 the
                // triple is elements 8, 9 and 10. The loop stops at the first triple without a
                // reason code, so triples after a gap are not read.
                for (int i = 0; i < 6; ++i)
                {
                    var adj = parseAdjustment(ndCAS, groupCode, 2 + i * 3);

                    if (string.IsNullOrEmpty(adj.ReasonCode))
                        break;

                    adjustments.Add(adj);
                }
            }

            return adjustments;
        }

        private static PmtAdjustment
            parseAdjustment(clsNodeD ndCAS, string sGroupCode, int n)
        {
            // When the reason code is empty, the returned adjustment carries only the group code,
            // and parseCAS uses that empty code as its stop signal.
            var adj = new PmtAdjustment();

            if (ndCAS != null)
            {
                adj.GroupCode = sGroupCode;
                adj.ReasonCode = CUtil.GetDE(ndCAS, n);

                if (!string.IsNullOrEmpty(adj.ReasonCode))
                {
                    decimal amount;
                    // A missing or unparsable amount or quantity becomes null, not zero; parsing
                    // uses the invariant culture.
                    if (decimal.TryParse(CUtil.GetDE(ndCAS, n + 1), NumberStyles.Number, CultureInfo.InvariantCulture, out amount))
                        adj.Amount = amount;
                    else
                        adj.Amount = null;

                    // Quantity parsing accepts exponent notation through NumberStyles.Float, which
                    // the amount parse with NumberStyles.Number does not.
                    double quantity;
                    if (double.TryParse(CUtil.GetDE(ndCAS, n + 2), NumberStyles.Float, CultureInfo.InvariantCulture, out quantity))
                        adj.Quantity = quantity;
                    else
                        adj.Quantity = null;
                }
            }

            return adj;
        }
    }
}
