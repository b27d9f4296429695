/*
 * Builds a one-sheet spreadsheet book from the 271 eligibility responses found in a parsed EDI
 * file. Create gathers every transaction set whose data is a C271 and passes them to Convert271,
 * which walks the payer, receiver and subscriber loops and asks GetMember for each subscriber's
 * rows. GetMember writes the member cells, then joins them with the eligibility rows that
 * GetSubscriberEligibility collects through GetEligibility. The static column lists fix the sheet
 * layout, so each sequence of row.Add calls must stay in the same order as those columns.
 */
using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.Segment;
using Calvirix.Hipaa.Data.H270;

namespace Calvirix.Hipaa.App.HipaaExport.R3
{
    class H271
    {
        /// <summary>
        /// Returns the full column layout: the four header columns followed by the member and
        /// eligibility columns. The same cached list comes back on every call after the first.
        /// </summary>
        public static List<ObjectColumn> AllColumns()
        {
            // The combined list is built lazily on first use. After that, later changes to
            // _Columns or _SubDepColumns are not seen.
            if (_AllColumns == null)
            {
                _AllColumns = new List<ObjectColumn>();
                _AllColumns.AddRange(_Columns);
                _AllColumns.AddRange(_SubDepColumns);
            }

            return _AllColumns;
        }

        /// <summary>
        /// Any transaction set that holds other data, such as a different transaction type, is
        /// skipped. A file with no 271 data still yields a book with one sheet whose table has no
        /// rows.
        /// </summary>
        public static HipaaBook Create(CEdiFile edi, XlateParameter xp)
        {
            List<C271> c271s = new List<C271>();
            foreach (CST st in edi.GetSTs())
            {
                if (st.HipaaData is C271)
                {
                    c271s.Add(st.HipaaData as C271);
                }
            }

            HipaaBook b = new HipaaBook();
            HipaaSheet s = Convert271(c271s, xp);
            s.Name = "HIPAA 271 data";
            s.Title = string.Format("HIPAA 271 in {0})", edi.Name);
            b.WorkSheets.Add(s);
            return b;
        }


        /// <summary>
        /// These are the first four cells of every row, written by GetMember from the batch, the
        /// information source and the receiver's provider.
        /// </summary>
        static List<ObjectColumn> _Columns = new List<ObjectColumn>()
        {
            {new ObjectColumn(){Name="Date", ColumnType=ObjectType.String,   Description="Transaction Creation Date"}},
            {new ObjectColumn(){Name="Payer",ColumnType=ObjectType.String,  Description="Loop 2000A, Info Source"}},
            {new ObjectColumn(){Name="Provider",ColumnType=ObjectType.String,  Description="Loop 2000B, Info Receiver, Provider"}},
            {new ObjectColumn(){Name="NPI",ColumnType=ObjectType.String,  Description="Provider NPI"}},

        };

        /// <summary>
        /// The first 14 columns, Member Name through Member Dates, are filled by GetMember. The
        /// remaining 31, S/D through EB Message, are filled by GetEligibility. With _Columns that
        /// makes 49 columns, and the eligibility block size must match the 31 used for empty rows.
        /// </summary>
        static List<ObjectColumn> _SubDepColumns = new List<ObjectColumn>()
        {
            {new ObjectColumn(){Name="Member Name",ColumnType=ObjectType.String,  Description="Loop 2000C/D NM1; Insured member name"}},
            {new ObjectColumn(){Name="Member ID",ColumnType=ObjectType.String,  Description="NM1: Subscriber Member ID"}},
            {new ObjectColumn(){Name="Member Addl IDs",ColumnType=ObjectType.String, Description="REFs; Member Additional IDs"}},
            {new ObjectColumn(){Name="Member Address",ColumnType=ObjectType.String,  Description="N3, N4; Member Address"}},
            {new ObjectColumn(){Name="Member Valid",ColumnType=ObjectType.String,  Description="AAA; Member Valid Request Indicator"}},
            {new ObjectColumn(){Name="Member Reason",ColumnType=ObjectType.String,  Description="AAA; Member Reason code"}},
            {new ObjectColumn(){Name="Member Followup",ColumnType=ObjectType.String,  Description="AAA; Member Follow Up Action"}},
            {new ObjectColumn(){Name="Member Addl Status",ColumnType=ObjectType.String,  Description="AAA; Member Additional Status"}},
            {new ObjectColumn(){Name="BirthDay",ColumnType=ObjectType.Date,  Description="DMG; Member Birthday"}},
            {new ObjectColumn(){Name="Sex",ColumnType=ObjectType.String,  Description="DMG; Member Sex"}},
            {new ObjectColumn(){Name="Provider Code",ColumnType=ObjectType.String,  Description="PRV; Provider Code"}},
            {new ObjectColumn(){Name="Taxonomy or Provider",ColumnType=ObjectType.String,  Description="PRV; Provider ID or Taxonomy Code"}},
            {new ObjectColumn(){Name="Diag Codes", ColumnType=ObjectType.String,  Description="HI; Diagnostic Codes"}},
            {new ObjectColumn(){Name="Member Dates", ColumnType=ObjectType.Date,  Description="DTP; Member Dates values"}},
            {new ObjectColumn(){Name="S/D",ColumnType=ObjectType.String,  Description="Program generated data: Subscriber or Dependent"}},
            {new ObjectColumn(){Name="No.",ColumnType=ObjectType.Integer,  Description="Program generated data: Nth eligibility"}},
            {new ObjectColumn(){Name="Benefit code",ColumnType=ObjectType.String,  Description="EB; Eligibility or Benefit Code"}},
            {new ObjectColumn(){Name="Cover Code",ColumnType=ObjectType.String,  Description="EB; Coverage Level Code"}},
            {new ObjectColumn(){Name="Svc Code",ColumnType=ObjectType.String,  Description="EB; Service Type Code"}},
            {new ObjectColumn(){Name="Ins Code",ColumnType=ObjectType.String,  Description="EB; Insurance Type Code"}},
            {new ObjectColumn(){Name="Coverage Desc",ColumnType=ObjectType.String,  Description="EB; Plan Coverage Description"}},
            {new ObjectColumn(){Name="Period Qual",ColumnType=ObjectType.String,  Description="EB; Time Period Qualifier"}},
            {new ObjectColumn(){Name="Benefit Amount",ColumnType=ObjectType.Double,  Description="EB; Benefit Amount"}},
            {new ObjectColumn(){Name="Benefit Percent",ColumnType=ObjectType.Percent,  Description="EB; Benefit Percent"}},
            {new ObjectColumn(){Name="Quanitiy Qual",ColumnType=ObjectType.String,  Description="EB; Quanity Qualifier"}},
            {new ObjectColumn(){Name="Benefit Quanitiy",ColumnType=ObjectType.Percent,  Description="EB; Benefit Quanity"}},
            {new ObjectColumn(){Name="Autho Required",ColumnType=ObjectType.String,  Description="EB; Authorization Required"}},
            {new ObjectColumn(){Name="Plan in Network",ColumnType=ObjectType.String,  Description="EB; Plan in Network"}},
            {new ObjectColumn(){Name="Proc Code",ColumnType=ObjectType.String,  Description="EB; Procedure Code"}},
            {new ObjectColumn(){Name="Diag Code Pointers",ColumnType=ObjectType.String,  Description="EB; Diagnostic Code Pointers"}},
            
            {new ObjectColumn(){Name="SD Quantity Qual",ColumnType=ObjectType.String,  Description="HSD; Service Delivery Quantity Qualifier"}},
            {new ObjectColumn(){Name="SD Quantity",ColumnType=ObjectType.Percent,  Description="HSD; Service Delivery Quantity"}},
            {new ObjectColumn(){Name="SD UOM Qual",ColumnType=ObjectType.String,  Description="HSD; Service Delivery Unit of Measurement Qualifier"}},
            {new ObjectColumn(){Name="SD UOM Quantity",ColumnType=ObjectType.Percent,  Description="HSD; Service Delivery Unit of Measure Quantity"}},
            {new ObjectColumn(){Name="SD Period Qual",ColumnType=ObjectType.String,  Description="HSD; Service Delivery Time Period Qualifier"}},
            {new ObjectColumn(){Name="SD Period",ColumnType=ObjectType.Percent,  Description="HSD; Service Delivery Time Period Value"}},
            {new ObjectColumn(){Name="SD Ship Pattern",ColumnType=ObjectType.String,  Description="HSD; Ship or Delivery Pattern"}},
            {new ObjectColumn(){Name="SD Ship Code",ColumnType=ObjectType.String,  Description="HSD; Ship or Delivery Code"}},
                        
            {new ObjectColumn(){Name="EB IDs",ColumnType=ObjectType.String,  Description="REFs; Eligibility Additional IDs"}},
            {new ObjectColumn(){Name="EB Dates",ColumnType=ObjectType.Date,  Description="DTP; Eligibility Dates values"}},            
            {new ObjectColumn(){Name="EB Valid",  ColumnType=ObjectType.String,  Description="AAA; Eligibility Valid"}},
            {new ObjectColumn(){Name="EB Reason", ColumnType=ObjectType.String,  Description="AAA; Eligibility Readon"}},
            {new ObjectColumn(){Name="EB Followup", ColumnType=ObjectType.String,  Description="AAA; Eligibility Follow up Action"}},
            {new ObjectColumn(){Name="EB Addl Status", ColumnType=ObjectType.String,  Description="AAA; Eligibility additional AAAs"}},
            {new ObjectColumn(){Name="EB Message", ColumnType=ObjectType.String,  Description="MSG; Eligibility Message"}},
        };

        static List<ObjectColumn> _AllColumns = null;


        /// <summary>
        /// Turns the responses into one table, visiting them in file order and nesting the loops as
        /// response, information source, receiver, then subscriber.
        /// </summary>
        static HipaaSheet Convert271(List<C271> c271s, XlateParameter xp)
        {
            HipaaTable t = new HipaaTable(2, 1, "HIPAA 271 Data");
            // The cached column list is copied, so any change the table makes to its own
            // ColFormats cannot alter the shared cache.
            t.ColFormats = new List<ObjectColumn>(AllColumns());

            // Each subscriber gets its own group number, counting up from 0. All of a subscriber's
            // rows, including the rows for their dependents, carry that same number.
            int rowGroup = 0;
            foreach (C271 c271 in c271s)
            {
                foreach (InfoSource src in c271.InfoSources)
                {
                    foreach (InfoReceiver rcv in src.InfoReceivers)
                    {
                        foreach (Subscriber sub in rcv.Subscribers)
                        {
                            List<ObjectRow> rowsSub;
                            // A subscriber without dependents gets one member block; otherwise
                            // GetMember runs once, since its block already lists every dependent.
                            if (sub.Dependents.Count == 0)
                            {
                                rowsSub = GetMember(c271, src, rcv, sub, null);
                            }
                            else
                            {
                                rowsSub = new List<ObjectRow>();
                                foreach (Dependent dep in sub.Dependents)
                                {
                                    List<ObjectRow> rowsDep = GetMember(c271, src, rcv, sub, dep);
                                    rowsSub.AddRange(rowsDep);
                                    break;
                                }
                            }
                            // The group is stamped after the rows are built, because GetMember has
                            // no knowledge of the running group counter.
                            foreach (ObjectRow row in rowsSub)
                            {
                                row.Group = rowGroup;
                            }
                            t.Rows.AddRange(rowsSub);
                            rowGroup++;
                        }
                    }
                }
            }

            HipaaSheet s = new HipaaSheet();
            s.Tables.Add(t);
            return s;
        }

        /// <summary>
        /// Builds one member row with 18 cells matching the first 18 columns. It then joins that
        /// row with the subscriber's eligibility rows and those of all their dependents through
        /// AppendChildRows. The member cells always come from the subscriber, even when a dependent
        /// is passed in.
        /// </summary>
        static List<ObjectRow> GetMember(C271 c271, InfoSource src, InfoReceiver rcv,
            Subscriber sub, Dependent dep)
        {
            ObjectRow row = new ObjectRow();
            // The batch time is written as text in month/day/year form with a 24-hour clock, so it
            // fills the string-typed Date column.
            row.Add(c271.BatchDateTime.ToString("MM/dd/yyyy HH:mm"));
            row.Add(src.BenefitPayer);
            row.Add(rcv.Provider.Name.ToString());
            row.Add(rcv.Provider.NPI);
            row.Add(sub.Person.Name.ToString());
            row.Add(sub.Person.Name.IdCode.Code);
            row.Add(sub.REFSegments.ToString());
            row.Add(sub.Person.Address.ToString());

            // The first AAA segment supplies the Valid, Reason and Followup columns. Remaining(1)
            // supplies the Addl Status column.
            AAA aaa0 = sub.AAASegments[0];
            row.Add(aaa0.YesNo);
            row.Add(aaa0.Reason);
            row.Add(aaa0.Action);
            row.Add(sub.AAASegments.Remaining(1));

            row.Add(sub.DOB);
            row.Add(sub.Sex);
            row.Add(sub.ProviderCode);
            row.Add(sub.Taxonomy);
            row.Add(sub.HiSegment.ToString("C"));
            row.Add(sub.DTPSegments.ToString());

            // The member row is combined with the eligibility rows, and the result of
            // AppendChildRows is what reaches Convert271.
            var rows = GetSubscriberEligibility(c271, src, rcv, sub, dep);
            return row.AppendChildRows(rows, true);
        }

        /// <summary>
        /// Collects eligibility rows for the subscriber first, labelled "Sub", and then for each
        /// dependent in list order, labelled "Dep 1", "Dep 2" and so on. For example, take a
        /// subscriber with two EB loops and two dependents, the first with one loop and the second
        /// with none. That gives four rows: Sub 1, Sub 2, Dep 1 numbered 1, and an empty row for
        /// Dep 2.
        /// </summary>
        static List<ObjectRow> GetSubscriberEligibility(C271 c271, InfoSource src, InfoReceiver rcv,
            Subscriber sub, Dependent dep)
        {
            List<ObjectRow> rows = GetEligibility("Sub", sub.Eligibilities);
            for(int i=0; i<sub.Dependents.Count; i++)
            {
                // The dependent label is one-based, so index 0 becomes "Dep 1".
                var rows2 = GetEligibility($"Dep {i+1}", sub.Dependents[i].Eligibilities);
                rows.AddRange(rows2);
            }
            return rows;
        }

        /// <summary>
        /// Produces one row of 31 cells per Eligibility, in the same order as the S/D through EB
        /// Message columns. SubOrDep goes in the first cell and a running count in the second.
        /// </summary>
        static List<ObjectRow> GetEligibility(string SubOrDep, List<Eligibility> Eligibilities)
        {
            List<ObjectRow> rows = new List<ObjectRow>();

            // A member with no EB loops still gets one row, built as ObjectRow(31) to match the 31
            // eligibility columns, so that member keeps a line in the output.
            if (Eligibilities.Count == 0)
            {
                ObjectRow row = new ObjectRow(31);
                rows.Add(row);
                return rows;
            }

            // The count restarts at 1 for each call, so numbering runs separately for the
            // subscriber and for each dependent.
            int n = 1;
            foreach(Eligibility eli in Eligibilities)
            {
                ObjectRow row = new ObjectRow();
                EB eb = eli.EBSegment;

                row.Add(SubOrDep);
                row.Add(n);
                row.Add(eb.BenefitCode);
                row.Add(eb.CoverageCode);
                row.Add(eb.ServiceCodes2String());
                row.Add(eb.InsuranceCode);
                row.Add(eb.CoverDescription);
                row.Add(eb.PeriodQualifier);
                row.Add(eb.BenefitAmount);
                row.Add(eb.BenefitPercent);
                row.Add(eb.QuantityQualifier);
                row.Add(eb.BenefitQuantity);
                row.Add(eb.AuthorizationRequired);
                row.Add(eb.InNetwork);
                // Cells 15 and 16 hold the procedure code and diagnosis pointers. They finish the
                // 16 cells taken from the EB segment, and the eight HSD cells follow.
                row.Add(eb.ProcedureCode.ToString("G"));
                row.Add(eb.DiagCodePointers.ToString());

                HSD hsd = eli.HSDSegment;
                row.Add(hsd.QuantityQualifier);
                row.Add(hsd.Quantity);
                row.Add(hsd.UoMQualifier);
                row.Add(hsd.UoMQuantity);
                row.Add(hsd.PeriodQualifier);
                row.Add(hsd.PeriodQuantity);
                row.Add(hsd.ShipPatternCode);
                row.Add(hsd.ShipTimeCode);
                row.Add(eli.REFSegments.ToString());
                row.Add(eli.DTPSegments.ToString());

                // As with the member row, the first AAA segment fills Valid, Reason and Followup,
                // and Remaining(1) fills the additional status cell.
                AAA aaa0 = eli.AAASegments[0];
                row.Add(aaa0.YesNo);
                row.Add(aaa0.Reason);
                row.Add(aaa0.Action);
                row.Add(eli.AAASegments.Remaining(1));

                // The message text is the 31st and last cell. Adding or removing a cell here means
                // updating both the column list and the 31 used for empty rows.
                row.Add(eli.MSGSegments.ToString());

                rows.Add(row);
                n++;
            }
            return rows;
        }
    }
}
