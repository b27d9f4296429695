/*
 * Walks every interchange, functional group and transaction of a parsed EDI file. It runs
 * attribute validation on each transaction's HipaaData for the 835, 837D and 837I standards and
 * skips all others. Validation errors are not caught here, so the first failing field aborts the
 * whole walk with its Exception.
 */
using System.Collections.Generic;

using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.Data.H837;


namespace Calvirix.Hipaa.Data
{
    public static class AttributeTest
    {
        public static void Execute(CEdiFile edi)
        {
            //test code
            if (1 == 0)
            {
                TestData data = new TestData();
                data.age = 12;
                data.name = "Casey";
                data.payers = new List<TestDataSub>();
                AttributeCheck.ValidHpRecord(typeof(TestData), data);
                return;
            }


            //actual code
            foreach (CISA isa in edi)
            {
                foreach (CGS gs in isa)
                {
                    foreach (CST st in gs)
                    {
                        // The standard comes from the functional group, whereas CUi.ParseStData
                        // chooses its parser from the file's HipaaStd.
                        switch (gs.Hipaa_Std)
                        {
                            case HIPAA_STD.X5010_835:
                                // The as cast yields null when HipaaData holds another type or is
                                // null, and ValidHpRecord needs a non-null value for a registered
                                // type.
                                C835 c835 = st.HipaaData as C835;
                                AttributeCheck.ValidHpRecord(typeof(C835), c835);
                                break;
                            case HIPAA_STD.X5010_837D:
                            case HIPAA_STD.X5010_837I:
                                C837 c837 = st.HipaaData as C837;
                                AttributeCheck.ValidHpRecord(typeof(C837), c837);
                                break;
                            default:
                                break;
                        }

                    }
                }
            }
        }
    }
}
