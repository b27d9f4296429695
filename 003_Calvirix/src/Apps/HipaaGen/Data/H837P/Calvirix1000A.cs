/*
 * Builds the submitter loop from a C7Submitter: one L1000A holding an NM1 name segment and a PER
 * contact segment, returned as a one-entry loop list that ConvertData.Fill stores on the
 * configuration's Hipaa837P.
 */
using Calvirix.Apps.DataDef;
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837P;
using System.Linq;

namespace Calvirix.Apps.HipaaGen.Data.H837P
{
    class Calvirix1000A
    {
        public static EdiLoops<L1000A> Create(C7Submitter Submitter)
        {
            var loops = new EdiLoops<L1000A>();
            var auto = new L1000A();
            // Qualifier 41 marks the submitter. The entity type comes from ReadSubmitter (1 when a
            // first name exists, else 2), and qualifier 46 says DE_9 holds the ETIN.
            auto.NM1 = new SegmentNM1
            {
                Include = true,
                DE_1 = "41",
                DE_2 = Submitter.EntityType,
                DE_3 = Submitter.Entity.Last,
                DE_4 = Submitter.Entity.First,
                DE_5 = Submitter.Entity.Middle,
                DE_8 = "46",
                DE_9 = Submitter.ETIN
            };

            auto.PER = new SegmentPER
            {
                Include = true,
                DE_1 = "IC",
                DE_2 = Submitter.ContactPerson,
            };
            if (!string.IsNullOrEmpty(Submitter.Email))     //email address          DE_3 = EM, DE_4 = Email
            {
                auto.PER.DE_3 = "EM";
                auto.PER.DE_4 = Submitter.Email;
            }
            if (!string.IsNullOrEmpty(Submitter.Phone))     //telephone number       DE_5 = TE, DE_6 = TelNo
            {
                auto.PER.DE_5 = "TE";
                auto.PER.DE_6 = Submitter.Phone;
            }

            loops.DataLoops.Add(auto);
            return loops;
        }
    }
}
