/*
 * Builds one claim from a spreadsheet row. It shallow-clones the default claim, collects up to
 * four non-empty diagnosis codes in column order, lowercases the rendering provider code, and
 * starts a service-line list holding the row's own line.
 */
using Calvirix.Apps.DataDef;
using Calvirix.Hipaa.App.Def;
using System;
using System.Collections.Generic;

namespace Calvirix.Apps.HipaaGen.Customer.CalvirixDefault.IniTextImpl
{
    internal class Text837ReaderClaim
    {
        public static C7Claim Read(ObjectRow row, C7Claim DefaultClaim)
        {
            // The clone keeps the default claim-level values; DiagCodes and ServiceLines get new
            // lists below.
            var claim = DefaultClaim.ShallowClone();

            var codes = new List<string>();
            // Blank diagnosis columns are skipped, so codes only in columns 1 and 3 give a
            // two-item list.
            var diagCode = row["diag code 1"];
            if (!string.IsNullOrEmpty(diagCode))
            {
                codes.Add(diagCode);
            }

            diagCode = row["Diag Code 2"];
            if (!string.IsNullOrEmpty(diagCode))
            {
                codes.Add(diagCode);
            }

            diagCode = row["Diag Code 3"];
            if (!string.IsNullOrEmpty(diagCode))
            {
                codes.Add(diagCode);
            }

            diagCode = row["Diag Code 4"];
            if (!string.IsNullOrEmpty(diagCode))
            {
                codes.Add(diagCode);
            }

            claim.DiagCodes = codes;

            claim.RenderingProviderCode = row["rp code"]?.ToLower();

            // A fresh list is assigned, so lines that Text837ReaderPatient adds later go to this
            // claim and never to the default claim's list.
            var ls = new List<C7SvcLine>
            {
                Text837ReaderSvcLine.Read(row, DefaultClaim.DefaultServiceLine)
            };

            claim.ServiceLines = ls;

            return claim;
        }
    }
}
