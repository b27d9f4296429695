/*
 * Builds the service-line loops for a patient's claim: one 2400 loop per service line, in list
 * order. Each loop gets an LX segment holding its 1-based line number. Helpers map a line's
 * procedure code, description and modifiers into a C003 composite, and build a C004 composite.
 */
using System.Collections.Generic;
using Calvirix.Apps.DataDef;
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837I;


namespace Calvirix.Apps.HipaaGen.Data.H837I
{
    class Calvirix837I2400
    {
        public static EdiLoops<L2400> Create(L2300 loop2300Def, C7Patient Patient)
        {
            List<C7SvcLine> LineCharges = Patient.Claim.ServiceLines;
            // A missing or empty list yields null rather than an empty loop list, so callers must
            // allow a null result.
            if (LineCharges == null || LineCharges.Count == 0) return null;

            EdiLoops<L2400> Loop2400 = new EdiLoops<L2400>();

            for (int i = 0; i< Patient.Claim.ServiceLines.Count; i++)
            {
                Loop2400.DataLoops.Add(CreateLoop2400(i, loop2300Def, Patient));
            }
            

            return Loop2400;
        }

        private static L2400 CreateLoop2400(int ServiceLineNumber, L2300 L2300Def, C7Patient Patient)
        {
            C7SvcLine LineCharge = Patient.Claim.ServiceLines[ServiceLineNumber];

            L2400 loop = new L2400()
            {
                LX = new SegmentLX(L2300Def.Loop2400.SegmentLX)
                {
                    DE_1 = ServiceLineNumber + 1,
                },
            };
            return loop;
        }


        private static CompositeC003 CreateC003(C7SvcLine Charge)
        {
            // The procedure code goes to DE_2 and the description to DE_7. Up to four modifiers
            // fill DE_3 to DE_6 in order, so ["25","59"] sets DE_3 and DE_4 and leaves DE_5 and
            // DE_6 unset. A fifth or later modifier is dropped, and Modifiers must not be null.
            var C003 = new CompositeC003 { DE_1 = "HC", DE_2 = Charge.HCPCS, DE_7 = Charge.Description };
            if (Charge.Modifiers.Count > 0)
            {
                C003.DE_3 = Charge.Modifiers[0];
                if (Charge.Modifiers.Count > 1)
                {
                    C003.DE_4 = Charge.Modifiers[1];
                    if (Charge.Modifiers.Count > 2)
                    {
                        C003.DE_5 = Charge.Modifiers[2];
                        if (Charge.Modifiers.Count > 3)
                        {
                            C003.DE_6 = Charge.Modifiers[3];
                        }
                    }
                }
            }
            return C003;
        }

        private static CompositeC004 CreateC004()
        {
            // DE_1 is fixed at 1 and the other three elements are null.
            var  C004 = new CompositeC004() { DE_1 = 1, DE_2 = null, DE_3 = null, DE_4 = null};
            return C004;
        }

        internal static decimal LineItemCharge()
        {
            // Always returns zero, rounded to two decimal places.
            return decimal.Round(0, 2);
        }
    }
}
