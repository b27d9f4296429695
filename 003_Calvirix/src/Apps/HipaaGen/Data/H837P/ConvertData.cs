/*
 * Turns a parsed CxEdiFile837P into the segment and loop objects on a Hipaa837PConfiguration. Fill
 * first numbers claims and service lines, then copies the envelope values onto the configuration.
 * Next it writes BHT and the submitter and receiver loops, and for each billing provider a 2000A
 * loop followed by one 2000B loop per subscriber. The HL counters on the configuration are shared
 * state: the loop builders read HLNumberCurrent and HLNumberParent, and only Fill advances them,
 * so the builders must be called in this order.
 */
using System;
using Calvirix.Apps.DataDef;
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837P;

namespace Calvirix.Apps.HipaaGen.Data.H837P
{
    public class ConvertData
    {
        public static void Fill(Hipaa837PConfiguration config, CxEdiFile837P c7)
        {
            // Control numbers are assigned before any loop is built, so every claim and service
            // line already carries one when its loops are created.
            PreFill(c7);
            FillEnvelop(config, ((CxEdiFile)c7).Envelop);

            var hipaa = config.Hipaa837P;
            hipaa.BHT = new SegmentBHT(hipaa.SegmentBHT)
            {
                DE_1 = "0019",
                DE_2 = c7.BHTPurpose,
                DE_3 = c7.BHTBatchNo,
                DE_4 = config.Now,
                DE_5 = config.Now,
                DE_6 = c7.BHTType
            };

            hipaa.L1000As = Calvirix1000A.Create(c7.Submitter);
            hipaa.L1000Bs = Calvirix1000B.Create(c7.Receiver);
            hipaa.L2000As = new EdiLoops<L2000A>();
            hipaa.L2000Bs = new EdiLoops<L2000B>();

            // HL numbers follow the output order: each billing provider takes the current number,
            // which is the parent of its subscribers numbered right after it. Example starting at
            // 1: providers with 2 and 1 patients give 2000A HL 1, 2000B HL 2 and 3 with parent 1,
            // then 2000A HL 4 and 2000B HL 5 with parent 4.
            foreach (var bpc in c7.BillingProviders)
            {
                var bp = c7.ProviderTable[bpc.Key];
                hipaa.L2000As.Add(Calvirix2000A.CreateOne(config, bp));
                // The parent is captured before the increment, so the subscribers that follow
                // point at the 2000A HL just written.
                config.HLNumberParent = config.HLNumberCurrent;
                config.HLNumberCurrent++;
                foreach (var sub in bpc.Value)
                {
                    var l2000B = Calvirix2000B.CreateOne(config, sub);
                    hipaa.L2000Bs.Add(l2000B);
                    config.HLNumberCurrent++;
                }
            }
        }
        /// <summary>
        /// Gives each claim a 12-digit patient control number: the last six digits of the ISA
        /// control number, then a six-digit running count over all claims in the file. Each service
        /// line appends a four-digit count to its claim's number. Example: control number 1234567
        /// with the third claim and its second line gives 234567000003 and 2345670000030002.
        /// </summary>
        private static void PreFill(CxEdiFile837P c7)
        {
            int PatientControlSeq = 1;
            foreach (var bpc in c7.BillingProviders)
            {
                foreach (var sub in bpc.Value)
                {
                    if (!sub.IsPatient) throw new NotImplementedException("PreFill");
                    // Each count is checked before use, so at most 999999 claims per file and 9999
                    // lines per claim fit their fixed widths.
                    if (PatientControlSeq > 999999) { throw new ArgumentOutOfRangeException("Claim Patient Control Number > 999999"); }
                    int controlNo = ((CxEdiFile)c7).Envelop.ExchangeControlNumber % 1000000;
                    sub.Patient.Claim.PatientControlNo = string.Format("{0:000000}{1:000000}", controlNo, PatientControlSeq);
                    PatientControlSeq++;
                    int lineSeq = 1;
                    foreach (var sl in sub.Patient.Claim.ServiceLines)
                    {
                        if (lineSeq > 9999) throw new ArgumentOutOfRangeException("Line Control Number > 9999");
                        sl.ControlNumber = string.Format("{0}{1:0000}", sub.Patient.Claim.PatientControlNo, lineSeq);
                        lineSeq++;
                    }
                }
            }
        }
        /// <summary>
        /// Copies the ISA, GS and ST fields from the envelope onto the configuration. Production is
        /// true only when Usage is p in either case, and Usage is stored uppercased.
        /// </summary>
        private static void FillEnvelop(Hipaa837PConfiguration config, CxEnvelop env)
        {
            config.SegmentDelimiter = env.SegmentDelimiter;
            config.DataElementDelimiter = env.DataElementDelimiter;
            config.CompositeDataElementDelimiter = env.CompositeDataElementDelimiter;
            config.RepeatDelimiter = env.RepeatDelimiter;

            config.AuthorizationInfoQualifier = env.AuthorizationInfoQualifier;
            config.AuthorizationInfo = env.AuthorizationInfo;
            config.SecurityInfoQualifier = env.SecurityInfoQualifier;
            config.SecurityInfo = env.SecurityInfo;
            config.SenderQualifier = env.SenderQualifier;
            config.SenderID = env.SenderID;
            config.ReceiverQualifier = env.ReceiverQualifier;
            config.ReceiverID = env.ReceiverID;

            config.Version = env.Version;
            config.AckRequired = env.AckRequired;
            config.ExchangeControlNumber = env.ExchangeControlNumber;
            config.Production = env.Usage.ToLower() == "p";
            config.Usage = env.Usage.ToUpper();
            config.GsFunctionalID = env.GsFunctionalID;
            config.GsApplicationSenderCode = env.GsApplicationSenderCode;
            config.GsApplicationReceiverCode = env.GsApplicationReceiverCode;
            config.GsAgencyCode = env.GsAgencyCode;
            config.GsVersionCode = env.GsVersionCode;
            config.GsFunctionalGroupControlNumber = env.GsControlNumber;
            config.StTxnID = env.StTxnID;
            config.StTxnReference = env.StTxnReference;

        }
    }
}
