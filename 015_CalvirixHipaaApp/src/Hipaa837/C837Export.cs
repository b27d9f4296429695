/*
 * Flattens a claim hierarchy into CSV text. Each BillingProvider call walks provider, subscribers,
 * patients, claims, service lines and line adjudications, and writes one row per leaf. At each
 * level the values gathered so far are copied into a fresh list, so sibling branches start from
 * the same prefix and never share cells. A claim with no service lines, or a line with no
 * adjudications, still yields a row, but that row is shorter than the header. All rows go into one
 * buffer, after the header that the constructor writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H837;

namespace Calvirix.Hipaa.App.Hipaa837 {
    public class C837Export {

        /// <summary>
        /// Holds the header and then every row, in call order; nothing clears it, so CSV returns
        /// everything exported by this instance.
        /// </summary>
        StringBuilder _sb = new StringBuilder(10240);

        /// <summary>
        /// The order must match the order of the Add calls below, which produce 51 cells: 8
        /// claim-level cells, 16 diagnosis cells, 10 service-line cells, 5 adjudication cells and
        /// 12 adjustment cells. The "ICD" columns hold the codes with the listed qualifiers, and
        /// the "Code" columns hold all other diagnosis codes.
        /// </summary>
        List<string> columns = new List<string> { "Billing Provider", "Subscriber", "Sub ID", "Patient",
            "Pat ID", "Control No", "Total Charge", "Type of Bill",  "ICD 1", "ICD 2", "ICD 3", "ICD 4", "ICD 5"
            , "ICD 6", "ICD 7", "ICD 8", "Code 1", "Code 2", "Code 3", "Code 4", "Code 5", "Code 6", "Code 7",
        "Code 8", "Line#", "Revenue Code", "HCPCS Q", "Code", "M1", "M2", "M3", "M4", "Charged", "Service Date",
        "Adjudication other payer ID", "Paid Amount", "HCPCS", "Paid Unit", "Patient Liability",
        "Line Adj Group Code 1", "Reason 1", "Amount 1",
        "Group Code 2", "Reason 2", "Amount 2", "Group Code 3", "Reason 3", "Amount 3", "Group Code 4", "Reason 4", "Amount 4"
        };

        /// <summary>
        /// Header names are written as they are, without passing through Csv.Escape.
        /// </summary>
        public C837Export() {
            for (int i = 0; i < columns.Count; ++i) {
                _sb.Append(columns[i]);
                if (i < columns.Count - 1) {
                    _sb.Append(",");
                }
            }
            _sb.Append(Environment.NewLine);
        }

        public string CSV { get { return _sb.ToString(); } }
      
                    
        /// <summary>
        /// Can be called once per provider to append more rows. A provider with no subscribers, or
        /// no patients or claims under them, adds no row.
        /// </summary>
        public void BillingProvider(BillingProvider bp) {
            var l = new List<string>();
            l.Add(bp.Provider.Name.ToString());
            foreach (Subscriber sub in bp.Subscribers) {
                this.Subscriber(l, sub);
            }
        }

        private void Subscriber(List<string> prefix, Subscriber sub) {
            // Copying the prefix keeps one patient's cells from leaking into the next patient's
            // row.
            List<string> l = new List<string>(prefix);

            l.Add(sub.Person.Name.ToString());
            l.Add(sub.Person.Name.IdCode.Code);

            foreach (Patient pat in sub.Patients) {
                this.Patient(l, pat);
            }
        }
        private void Patient(List<string> prefix, Patient pat) {
            List<string> l = new List<string>(prefix);

            l.Add(pat.Person.Name.ToString());
            l.Add(pat.Person.Name.IdCode.Code);

            foreach (Claim c in pat.Claims) {
                this.Claim(l, c);
            }
        }

        private void Claim(List<string> prefix, Claim claim) {
            var l = new List<string>(prefix);

            l.Add(claim.PatientControlNo);
            // {0:C} formats with the current culture. For example, 1234.5 becomes "$1,234.50"
            // under en-US, and the embedded comma is why each cell goes through Csv.Escape later.
            l.Add(string.Format("{0:C}", claim.TotalCharge));
            l.Add(claim.TypeOfBill);

            List<string> bks = new List<string>();
            List<string> others = new List<string>();
            foreach (DiagCode dc in claim.DiagCodes) {
                // Codes with these four qualifiers are written bare into the ICD columns. Every
                // other code keeps its qualifier, for example "BJ" and "123" become "BJ:123".
                if (dc.Qualifier == "BK" || dc.Qualifier == "ABK" || dc.Qualifier == "BF" || dc.Qualifier == "ABF") {
                    bks.Add(dc.Code);
                } else {
                    others.Add(dc.Qualifier + ":" + dc.Code);
                }
            }

            // Always adds exactly eight cells. For example, with 3 codes it adds those 3 and then
            // 5 blanks. Codes beyond the eighth are dropped.
            for (int i = 0; i < 8; ++i) {
                if (i < bks.Count) {
                    l.Add(bks[i]);
                } else {
                    l.Add("");
                }
            }
            for (int i = 0; i < 8; ++i) {
                if (i < others.Count) {
                    l.Add(others[i]);
                } else {
                    l.Add("");
                }
            }


            this.outputServiceLines(l, claim.ServiceLines);
        }

        private void outputServiceLines(List<string> prefix, List<ServiceLine> sls) {
            // The row stops after the 24 claim and diagnosis cells.
            if (sls.Count == 0) {
                this.writeCSV(prefix);
                return;
            }

            foreach (ServiceLine sl in sls) {
                ProcedureCode pc = sl.ProcedureCode;
                List<string> l = new List<string>(prefix);

                l.Add(sl.LineNumber.ToString());
                l.Add(sl.NUBC);
                l.Add(pc.Qualifier);
                l.Add(pc.Code);
                l.Add(pc.Modifier1);
                l.Add(pc.Modifier2);
                l.Add(pc.Modifier3);
                l.Add(pc.Modifier4);

                // A null charge formats as an empty string, so the column stays aligned.
                decimal? dec = sl.Charged;
                var dec1 = string.Format("{0:C}", dec);
                l.Add(dec1);
                if (sl.ServiceDate.HasValue) {
                    l.Add(sl.ServiceDate.ToString());
                } else {
                    l.Add("");
                }

                this.outputLineAdjudications(l, sl.LineAdjudications);
            }
        }
        private void outputLineAdjudications(List<string> prefix, List<LineAdjudication> las) {
            // The row stops after the 34 claim and line cells.
            if (las.Count == 0) {
                this.writeCSV(prefix);
                return;
            }

            foreach (var la in las) {
                List<string> l = new List<string>(prefix);

                l.Add(la.OtherPayerID);
                l.Add(string.Format("{0:C}", la.PaidAmount));
                l.Add(la.ProcedureCode.Code);
                l.Add(la.Quantity.ToString());
                l.Add(string.Format("{0:C}", la.RemainingPatientAmount));

                int count = la.LineAdjustments.Count;

                // Always adds four group/reason/amount triples, blank where there is no
                // adjustment, so each row here has all 51 cells. Any adjustment after the fourth
                // is not written.
                for (var i = 0; i < 4; ++i) {
                    if (i < count) { 
                        l.Add(la.LineAdjustments[i].GroupCode);
                        l.Add(la.LineAdjustments[i].ReasonCode);
                        l.Add(string.Format("{0:C}", la.LineAdjustments[i].Amount));
                    } else {
                        l.Add("");
                        l.Add("");
                        l.Add("");
                    }
                }

                this.writeCSV(l);
            }
        }

        /// <summary>
        /// Each cell is escaped, commas go between cells, and a newline ends the row.
        /// </summary>
        private void writeCSV(List<string> l) {
            int count = l.Count;

            for (int i = 0; i < count; ++i) {
                _sb.Append(Csv.Escape(l[i]));
                if (i == count - 1) {
                    _sb.Append(System.Environment.NewLine);
                } else {
                    _sb.Append(",");
                }
            }
        }
    }
}
