namespace Calvirix.Edi.Bin.SEF
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Summary description for Composite.
    /// </summary>
    internal class SefCom
    {
        /// <summary>
        /// Reads the component DE.
        /// </summary>
        /// <param name="s">The text data</param>
        /// <returns>The Composite DE object.</returns>
        internal static SefComposite ReadComponentStructure(string s)
        {
            // "[208@SE][1/999@B120]"
            List<string> ss = SefUtil.SplitToken(SefUtil.ExpandRepeat(s), '[', ']');

            // Components are stored in definition order after repeats are expanded, so list
            // position matches component position.
            SefComposite xc = new SefComposite();
            foreach (string sde in ss)
            {
                xc.DatatElements.Add(parseCompositeDE(sde));
            }

            return xc;
        }

        /// <summary>
        /// Parses the composite de.
        /// </summary>
        /// <param name="sDE">The s DE.</param>
        /// <returns>
        /// The parsed data element definition
        /// </returns>
        private static SefDataElement parseCompositeDE(string sDE)
        {
            if (string.IsNullOrEmpty(sDE))
            {
                // An empty token from a pair of brackets like "[]" fails the whole composite
                // definition.
                throw new Exception("Null or empty sub DE def string");
            }

            SefDataElement de = new SefDataElement();
            de.UserRequirement = SefUtil.getUserRequirement(sDE);
            if (de.UserRequirement != UserRequirementKind.Default)
            {
                // A user requirement prefix takes one leading character, which is removed before
                // the name is parsed.
                sDE = sDE.Substring(1, sDE.Length - 1);
            }

            string[] ss = sDE.Split(',');
            SefUtil.parserDeName(de, ss[0]);

            if (ss.Length > 1)
            {
                // A composite component may carry a name and a usage only; a third field such as a
                // count is rejected.
                if (ss.Length != 2)
                {
                    throw new Exception("Invalid sub DE def:" + sDE);
                }

                de.DeUsage = SefUtil.GetDeUsage(ss[1].Trim());
            }

            return de;
        }
    }
}
