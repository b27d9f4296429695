/*
 * Builds a HIPAA 837 workbook from a parsed EDI file by choosing a customer-specific 837 builder
 * and handing the work to it. The builder is chosen from the process-wide customer setting, so the
 * same input can produce different layouts depending on configuration. A private structural check
 * walks every interchange, group and transaction and throws on the first HL hierarchy that breaks
 * the billing-provider, subscriber, patient nesting.
 */
using Calvirix.Edi.Bin;
using System;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.App.Def;

namespace Calvirix.Hipaa.App.Hipaa837
{
    static class Export837
    {
        /// <summary>
        /// Both flags are passed through unchanged to the chosen builder, so their meaning is
        /// defined by each customer's H837 implementation rather than here.
        /// </summary>
        public static HipaaBook Create(CEdiFile edi, bool combine837, bool DuplicateRow)
        {
            // Starts null, but every switch branch, including the default, assigns it, so the
            // final Create call always has a builder.
            Customers.H837Base o = null;
            switch (MyCustomer.Company)
            {
                case HipaaCustomer.Calvirix:
                    o = new Customers.Calvirix.H837();
                    break;
                case HipaaCustomer.AMETHYST:
                    o = new Customers.DRADEREX.H837();
                    break;
                case HipaaCustomer.RUBICON:
                    o = new Customers.Rubicon.H837();
                    break;
                case HipaaCustomer.ACI:
                    o = new Customers.RenlaVia.H837();
                    break;
                case HipaaCustomer.LANRIVAN:
                    o = new Customers.LANRIVAN.H837();
                    break;
                case HipaaCustomer.QUABERIA:
                    o = new Customers.QuabeRia.H837();
                    break;
                case HipaaCustomer.VALNENIX:
                    o = new Customers.VALNENIX.H837();
                    break;
                case HipaaCustomer.ConsumerDirect:
                    o = new Customers.TaldeTix.H837();
                    break;
                case HipaaCustomer.SydaDex:
                    o = new Customers.SydaDex.H837();
                    break;
                case HipaaCustomer.PELBEREL:
                    o = new Customers.PelbeRel.H837();
                    break;
                case HipaaCustomer.Wellness:
                    o = new Customers.Wellness.H837();
                    break;
                // Unknown companies get the same layout as Calvirix.
                default:
                    o = new Customers.Calvirix.H837();
                    break;
            }

            // The result is whatever the selected builder returns.
            return o.Create(edi, combine837, DuplicateRow);
        }


        /// <summary>
        /// Iterates interchange, then group, then transaction; any violation throws immediately, so
        /// one bad transaction stops checking of everything after it.
        /// </summary>
        private static void CheckHipaa837(Calvirix.Edi.Bin.CEdiFile edi)
        {
            // These structure checks apply only to LANRIVAN. Every other company returns without
            // any validation.
            if (MyCustomer.Company != HipaaCustomer.LANRIVAN)
                return;

            foreach (CISA isa in edi)
                foreach (CGS gs in isa)
                    foreach (CST st in gs)
                    {
                        // The "as" cast yields null for any payload that is not an 837, which is
                        // turned into an exception naming the transaction ID.
                        var x = st.HipaaData as C837;
                        if (x == null)
                            throw new Exception("Input file contains non 837 data inside ST-SE.  ST ID=" + st.TransactionID);

                        // The dictionary is keyed by HL ID, since parent lookups use the parent ID
                        // as the key.
                        foreach (var hl in st.HLXs)
                        {
                            var hlx = hl.Value;
                            var parentid = hlx.ParentID;
                            CHL parenthl = null;
                            // The parent stays null when its ID is absent. The subscriber and
                            // patient cases test for the key and throw first, so they never
                            // dereference a null parent.
                            if (st.HLXs.ContainsKey(parentid))
                                parenthl = st.HLXs[parentid];
                            switch (hlx.HlType)
                            {
                                // A billing provider must be top level, with a null or empty
                                // parent ID, and must declare child code "1".
                                case "20":
                                    if (!string.IsNullOrEmpty(parentid))
                                        throw new Exception("Billing Provider HL parent ID is not null. HL id=" + hlx.MyID);
                                    if (hlx.ChildCode != "1")
                                        throw new Exception("Billing Provider HL Child Code is not 1. HL id=" + hlx.MyID);
                                    break;
                                // A subscriber must hang directly under a billing provider ("20").
                                case "22":
                                    if (!st.HLXs.ContainsKey(parentid))
                                        throw new Exception("Subscriber parent HL does not exists. HL id=" + hlx.MyID);
                                    if (parenthl.HlType != "20")
                                        throw new Exception("Subscriber parent HL is not Billing Provider. HL id=" + hlx.MyID);
                                    break;
                                // A patient must hang directly under a subscriber ("22").
                                case "23":
                                    if (!st.HLXs.ContainsKey(parentid))
                                        throw new Exception("Patient parent HL does not exists. HL id=" + hlx.MyID);
                                    if (parenthl.HlType != "22")
                                        throw new Exception("Patient parent HL is not Subscriber. HL id=" + hlx.MyID);
                                    break;
                                // Other HL types are not checked; continue moves straight on to
                                // the next HL.
                                default:
                                    continue;
                            }
                        }
                    }
        }
    }
}
