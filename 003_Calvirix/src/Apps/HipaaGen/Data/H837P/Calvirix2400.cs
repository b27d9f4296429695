/*
 * Turns each service line of a patient's claim into one 2400 loop, in list order. Each loop gets
 * an LX line number and an SV1 built from the charge, with its procedure composite from CreateC003
 * and its diagnosis pointers from CreateC004. It also gets DTP segments for the service and
 * prescription dates and a REF for the line's control number. LX and SV1 are seeded from the 2400
 * definitions held inside the 2300 definition the caller passes.
 */
using System.Collections.Generic;
using Calvirix.Apps.DataDef;
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837P;

namespace Calvirix.Apps.HipaaGen.Data.H837P;

internal class Calvirix2400
{
    public static EdiLoops<L2400> Create(L2300 loop2300Def, C7Patient Patient)
    {
        List<C7SvcLine> charges = Patient.Claim.ServiceLines;
        // No lines gives null rather than an empty collection.
        if (charges == null || charges.Count == 0)
            return null;

        EdiLoops<L2400> loop2400 = new();

        for (int i = 0; i < Patient.Claim.ServiceLines.Count; i++)
            loop2400.DataLoops.Add(CreateLoop2400(i, loop2300Def, Patient));

        return loop2400;
    }
    /// <summary>
    /// ServiceLineNumber is the zero-based list index, and LX01 is that index plus one, so the
    /// third line gets 3.
    /// </summary>
    static private L2400 CreateLoop2400(int ServiceLineNumber, L2300 L2300Def, C7Patient Patient)
    {
        var charge = Patient.Claim.ServiceLines[ServiceLineNumber];
        return new L2400()
        {
            LX = new(L2300Def.Loop2400.SegmentLX)
            {
                DE_1 = ServiceLineNumber + 1
            },
            SV1 = new(L2300Def.Loop2400.SegmentSV1)
            {
                DE_1 = CreateC003(charge),
                DE_2 = charge.Charge,
                DE_3 = charge.UnitOfMeasurement,
                DE_4 = charge.Quantity,
                DE_5 = charge.FacilityCode,
                DE_7 = CreateC004(charge),
                DE_9 = charge.EMR,
                DE_11 = charge.EPSDT,
                DE_12 = charge.FamilyPlanning,
                DE_15 = charge.CoPayStatus
            },
            DTP = CreateDTPs(charge),
            REF = CreateREFs(charge)
        };
    }

    /// <summary>
    /// A line with neither date yields an empty collection, not null.
    /// </summary>
    private static EdiSegments<SegmentDTP> CreateDTPs(C7SvcLine sline)
    {
        EdiSegments<SegmentDTP> dtps = new();

        if (sline.ServiceDate != null)
        {
            // RD8 is chosen when an end date exists, and ServiceDate then formats the range;
            // otherwise the segment gets D8 and a single date.
            SegmentDTP bp = new()
            {
                Include = true,

                DE_1 = EdiConstant.DATE_TIME_QUALIFIER_SERVICE,
                DE_2 = sline.ServiceDateEnd is not null ? EdiConstant.DATE_FORMAT_RANGE : EdiConstant.DATE_FORMAT_YYYYMMDD,
                DE_3 = ServiceDate(sline) 
            };

            dtps.Add(bp);
        }

        if (sline.PrescriptionDate != null)
        {
            SegmentDTP bp = new()
            {
                Include = true,

                DE_1 = "471",
                DE_2 = EdiConstant.DATE_FORMAT_YYYYMMDD,
                DE_3 = sline.PrescriptionDate.Value.ToEdiString()
            };

            dtps.Add(bp);
        }

        return dtps;
    }

    private static EdiSegments<SegmentREF> CreateREFs(C7SvcLine sline)
    {
        var EdiRefs = new EdiSegments<SegmentREF>();

        // A null or empty control number writes no REF and leaves the collection empty.
        if (!string.IsNullOrEmpty(sline.ControlNumber))
        {
            var EdiRef = new SegmentREF()
            {
                Include = true,
                DE_1 = "6R",
                DE_2 = sline.ControlNumber
            };

            EdiRefs.Add(EdiRef);
        }

        return EdiRefs;
    }

    /// <summary>
    /// Modifiers fill DE_3 to DE_6 in list order, so five modifiers m1 to m5 store m1 to m4 and
    /// drop m5. The Modifiers list must be non-null.
    /// </summary>
    private static CompositeC003 CreateC003(C7SvcLine Charge)
    {
        CompositeC003 svc = new CompositeC003()
        {
            DE_1 = Charge.HcpcsQualifier,
            DE_2 = Charge.HCPCS,
            DE_7 = Charge.Description
        };

        if (Charge.Modifiers.Count > 0)
        {
            svc.DE_3 = Charge.Modifiers[0];
            if (Charge.Modifiers.Count > 1)
            {
                svc.DE_4 = Charge.Modifiers[1];
                if (Charge.Modifiers.Count > 2)
                {
                    svc.DE_5 = Charge.Modifiers[2];
                    if (Charge.Modifiers.Count > 3)
                    {
                        svc.DE_6 = Charge.Modifiers[3];
                    }
                }
            }
        }

        return svc;
    }

    /// <summary>
    /// Callers must ensure ServiceDate has a value. With an end date, the two formatted dates are
    /// joined by a hyphen, start date first.
    /// </summary>
    private static string ServiceDate(C7SvcLine charge)
    {
        if (charge.ServiceDateEnd.HasValue)
            return charge.ServiceDate.Value.ToEdiString() + "-" + charge.ServiceDateEnd.Value.ToEdiString();

        return charge.ServiceDate.Value.ToEdiString();
    } 
    /// <summary>
    /// The pointer text is split on commas, and at most the first four parts go into DE_1 to DE_4.
    /// int.TryParse leaves 0 for a part it cannot parse, so "1,2,x" gives 1, 2 and 0, with DE_4
    /// unset. A null or empty string throws.
    /// </summary>
    private static CompositeC004 CreateC004(C7SvcLine Charge)
    {
        var dxcodePonters = Charge.DiagCodePointer;
        if (string.IsNullOrEmpty(dxcodePonters))
        {
            throw new System.Exception($"SV1 has not diagnostic code pointer.");
        }

        var dxCodes = new CompositeC004();
        var strDxCodes = dxcodePonters.Split(',');
        for (int i = 0; i < 4; i++)
        {
            if (i >= strDxCodes.Length)
                break;

            var strPointer = strDxCodes[i];
            int val;
            int.TryParse(strPointer, out val);
            switch (i)
            {
                case 3:
                    dxCodes.DE_4 = val;
                    break;
                case 0:
                    dxCodes.DE_1 = val;
                    break;
                case 1:
                    dxCodes.DE_2 = val;
                    break;
                case 2:
                    dxCodes.DE_3 = val;
                    break;
            }
        }
        return dxCodes;
    }
}
