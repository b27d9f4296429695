/*
 * Turns a parsed EDI file into a workbook with one sheet per 835 transaction set. Create walks
 * every interchange, functional group and transaction set, rejecting anything that is not an 835,
 * and collects the C835 payloads in file order. It gets adjustment maxima for the whole file from
 * Max835Count and enforces a limit of five. It then passes each transaction, with those shared
 * counts, to convert835DetailAlvatra, which flattens all claim payments into one detail table.
 */
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.App.Def;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;

namespace Calvirix.Hipaa.App.Hipaa835.Alvatra
{
    public class Export835Alvatra
    {
        public static HipaaBook Create(CEdiFile edi835, bool DuplicateRow)
        {
            HipaaBook wb = new HipaaBook();
            List<C835> lstC835 = new List<C835>();
            foreach (CISA isa in edi835)
            {
                foreach (CGS gs in isa)
                {
                    // Both the 4010 and 5010 versions of the 835 are accepted. Any other standard
                    // aborts the whole export, so no partial workbook is returned.
                    if (gs.Hipaa_Std != HIPAA_STD.X4010_835 && gs.Hipaa_Std != HIPAA_STD.X5010_835)
                    {
                        throw new Exception("Functional group is not an 835." + gs.Hipaa_Std.ToString());
                    }

                    foreach (CST st in gs)
                    {
                        // The cast yields null when the set's parsed data is some other type, and
                        // that case is treated as an error.
                        C835 c835 = st.HipaaData as C835;
                        if (c835 == null)
                        {
                            throw new Exception("Transaction set is not an 835.");
                        }
                        lstC835.Add(c835);
                    }
                }
            }

            Max835Count mc = Max835Count.CountAdjustments(lstC835);
            if (mc.nMaxClaimAdj > 5)
            {
                 throw new Exception("Claim has more than 5 adjustments.");
            }
            if (mc.nMaxServiceAdj > 5)
            {
                throw new Exception("Service line has more than 5 adjustments.");
            }
            // After the checks, both maxima are pinned to 5, so every sheet is built from the same
            // counts whatever the file holds. For example, a file whose largest claim has 2
            // adjustments still passes 5.
            mc.nMaxClaimAdj = 5;
            mc.nMaxServiceAdj = 5;

            for (int i = 0; i < lstC835.Count; i++)
            {
                HipaaSheet ws = convert835DetailAlvatra(lstC835[i], mc, DuplicateRow);
                // Numbering is one-based: the second of three transactions becomes sheet "835
                // Header and Detail 2" with a title containing "(2 of 3 in file: ...)".
                ws.Name = string.Format("835 Header and Detail {0}", i + 1);
                ws.Title = string.Format("HIPAA 835 Transaction ({0} of {1} in file: {2})", i + 1, lstC835.Count, edi835.Name);

                wb.WorkSheets.Add(ws);
            }

            return wb;
        }

        private static HipaaSheet convert835DetailAlvatra(C835 c835, Max835Count mc, bool DuplicateRow)
        {
            HipaaSheet ws = new HipaaSheet();

            HipaaTable ht = new HipaaTable(2, 1, "Claim Payments Data");
            ht.Columns = Export835DetailAlvatra.Columns(mc);
            List<ObjectRow> rows = ht.Rows;
            List<ClaimPmt> lstPmt = new List<ClaimPmt>();
            // Claim payments from every group are merged into one list, so the detail rows run
            // continuously across groups.
            foreach (ClaimPmtGroup cpg in c835.ClaimPmtGroups)
            {
                lstPmt.AddRange(cpg.ClaimPmts);
            }


                foreach (ClaimPmt cp in lstPmt)
                {
                    rows.AddRange(Export835DetailAlvatra.ClaimPayment(c835, cp, mc, DuplicateRow));
                }

            ws.Tables.Add(ht);

            return ws;

        }
    }
}
