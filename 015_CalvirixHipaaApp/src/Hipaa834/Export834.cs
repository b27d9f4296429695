/*
 * Builds a HipaaBook from a CEdiFile by picking a customer-specific Base834 implementation from
 * the configured MyCustomer.Company and handing the conversion to it.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.App.Hipaa834.Customers;
using System;

namespace Calvirix.Hipaa.App.Hipaa834 {
    internal static class Export834 {
        public static HipaaBook Create(CEdiFile edi, bool combine834, bool DuplicateRow, H834Format RevFormat = H834Format.New) {
            Base834 customer = null;
            // The choice rests on the shared MyCustomer.Company setting, so it must be set before
            // this is called, and each call creates a new customer instance.
            switch (MyCustomer.Company) {
                case HipaaCustomer.Calvirix:
                    customer = new C834Calvirix(); break;
                case HipaaCustomer.OBRAREN:
                    customer = new C834OBRAREN(); break;
                case HipaaCustomer.EYECARE:
                    customer = new C834EyeCare(); break;
                case HipaaCustomer.VELMERA:
                    customer = new C834VELMERA(); break;
                case HipaaCustomer.VALRITIA:
                    customer = new C834ValriTia(); break;
                case HipaaCustomer.BRAVARIX:
                    customer = new C834AldaTor(); break;
                case HipaaCustomer.INTERCEDE:
                    customer = new C834Intercede(); break;
                case HipaaCustomer.GARVETRO:
                    customer = new C834GarveTro(); break;
                case HipaaCustomer.NORDELOR:
                    customer = new C834NordeLor(); break;
                case HipaaCustomer.Garvivik:
                    customer = new C834Garvivik(); break;
                case HipaaCustomer.BRAROTRA:
                    customer = new C834BraroTra(); break;
                // Any HipaaCustomer value without a case here, such as a newly added one, ends the
                // export with an exception rather than returning no book.
                default:
                    throw new Exception("Unknown customer code:" + MyCustomer.Company.ToString());
            }
            // The chosen customer class does the conversion itself, receiving the EDI data and the
            // DuplicateRow flag.
            return customer.Create(edi, DuplicateRow);
        }
    }
}
