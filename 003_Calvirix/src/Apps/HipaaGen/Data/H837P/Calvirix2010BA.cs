using System.Linq;
using Calvirix.Apps.DataDef;
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837P;

namespace Calvirix.Apps.HipaaGen.Data.H837P;

internal class Calvirix2010BA
{
    public static EdiLoops<L2010BA> Create(Hipaa837PConfiguration config, C7Subscriber subr)
    {
        L2010BA Loop2010BA = new()
        {
            NM1 = new()
            {
                Required = true,

                DE_1 = EdiConstant.NM1_ID_SUBSCRIBER,
                DE_2 = EdiConstant.NM1_TYPE_ENTITY_PERSON,
                DE_3 = subr.Patient.Name.Last,
                DE_4 = subr.Patient.Name.First,
                DE_5 = subr.Patient.Name.Middle,
                DE_8 = EdiConstant.ID_QUALIFIER_MEMBER_ID,
                DE_9 = subr.Patient.InsuranceID
            }
        };

        if (!string.IsNullOrEmpty(subr.Patient.Addr.Address1))
        {
            Loop2010BA.N3 = new()
            {
                Include = true,

                DE_1 = subr.Patient.Addr.Address1,
                DE_2 = subr.Patient.Addr.Address2
            };

            Loop2010BA.N4 = new()
            {
                Include = true,

                DE_1 = subr.Patient.Addr.City,
                DE_2 = subr.Patient.Addr.State,
                DE_3 = subr.Patient.Addr.Zip
            };
        }

        // Sex must be non-null, since ToUpper is called on it.
        Loop2010BA.DMG = new()
        {
            Include = true,

            DE_1 = EdiConstant.DATE_FORMAT_YYYYMMDD,
            DE_2 = subr.Patient.DOB.Value.ToEdiString(),
            DE_3 = subr.Patient.Sex.ToUpper()
        };

        var Loop2010BADef = config.Hipaa837P.Loop2000B.Loop2010BA;
        // A null ID list leaves REF unset, while an empty list creates an empty REF collection.
        if (Loop2010BADef.SegmentREF.IDs != null)
        {
            Loop2010BA.REF = new();
            foreach (var id in Loop2010BADef.SegmentREF.IDs)
            {
                Loop2010BA.REF.Add(CreateREF(Loop2010BADef, id, subr));
            }
        }

        return new EdiLoops<L2010BA>()
        {
            DataLoops = { Loop2010BA }
        };
    }

    /// <summary>
    /// The first parameter is the configured loop definition, and its REF entry seeds the new
    /// segment. Only the SSN and property-and-casualty claim number qualifiers are mapped; any
    /// other configured ID throws, which aborts building the whole loop.
    /// </summary>
    private static SegmentREF CreateREF(L2010BA Loop2010BA, string id, C7Subscriber subr)
    {
        SegmentREF req = new(Loop2010BA.SegmentREF);
        req.DE_1 = id;

        switch (id)
        {
            case EdiConstant.REF_QUALIFIER_SSN:
                req.DE_2 = subr.SSN;
                break;
            case EdiConstant.REF_QUALIFIER_AGENCY_CLAIM_NUMBER:
                req.DE_2 = subr.PropertyCasultyNo;
                break;
            default:
                throw new System.NotImplementedException($"REF segment with ID {id} is not allowed");
        }

        return req;
    }
}
