/*
 * Reads one spreadsheet row into a claim. A shallow copy of the default claim gets up to four
 * diagnosis codes, a lowercased rendering provider code, and a single service line read from the
 * same row.
 */
using Calvirix.Apps.DataDef;
using Calvirix.Hipaa.App.Def;
using System;
using System.Collections.Generic;

namespace Calvirix.Apps.HipaaGen.Data.MSExcel
{
    class ExClaim
    {
        public static C7Claim Read(ObjectRow row, C7Claim DefaultClaim)
        {
            // Fresh lists are assigned below, so the new claim never adds to the default claim's
            // DiagCodes or ServiceLines lists.
            C7Claim claim = DefaultClaim.ShallowClone();

            // Empty cells are skipped and later codes move up. With only columns 1 and 3 filled,
            // column 3's code becomes the second entry.
            claim.DiagCodes = new List<string>();
            string diagCode = row["diag code 1"];
            if(!string.IsNullOrEmpty(diagCode)) claim.DiagCodes.Add(diagCode);
            diagCode = row["Diag Code 2"];
            if (!string.IsNullOrEmpty(diagCode)) claim.DiagCodes.Add(diagCode);
            diagCode = row["Diag Code 3"];
            if (!string.IsNullOrEmpty(diagCode)) claim.DiagCodes.Add(diagCode);
            diagCode = row["Diag Code 4"];
            if (!string.IsNullOrEmpty(diagCode)) claim.DiagCodes.Add(diagCode);

            // A null cell stays null through ?. and any other value is lowercased.
            claim.RenderingProviderCode = row["rp code"]?.ToLower();

            claim.ServiceLines = new List<C7SvcLine>();
            // The line starts from the default claim's DefaultServiceLine.
            claim.ServiceLines.Add(ExSvcLine.Read(row, DefaultClaim.DefaultServiceLine));
            return claim;
        }
    }
}
