/*
 * Selects the 837P exporter for the current build and runs it. Only the General customer with
 * H837Rev R2_0 gets an exporter, Calvirix837P. Any other revision or customer throws an exception
 * naming the value that was not handled.
 */
using System;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.App.HipaaExport.Hipaa837P.Customers;

namespace Calvirix.Hipaa.App.HipaaExport.Hipaa837P
{
    public static class Export837P
    {
        /// <summary>
        /// The chosen exporter's Create does the extraction and sheet building; this method only
        /// picks which exporter runs.
        /// </summary>
        public static HipaaBook Create(CEdiFile edi, XlateParameter p)
        {
            H837PBase calvirixExport = null;

            //// Switch/case on customer
            var customer = MyCustomer.Company;
            // The outer switch is on the build's customer, read from MyCustomer.Company, and the
            // inner switch is on the requested 837 revision.
            switch(customer)
            {
                case HipaaCustomer.General:
                    {
                        switch (p.H837Rev)
                        {
                            case H837Format.R2_0:
                                {
                                    calvirixExport = new Calvirix837P();
                                    break;
                                }
                            default: 
                                {                                    
                                    throw new Exception("To be implemented on HIPAA program release:" + p.H837Rev.ToString()); 
                                }                        
                        }
                        break;
                    }
                default:
                    {
                        throw new Exception("Invalid customer build:" + MyCustomer.Company.ToString());
                    }
            }

            // Reached only when calvirixExport has been set, because every other branch throws.
            return calvirixExport.Create(edi, p);
        }
    }
}
