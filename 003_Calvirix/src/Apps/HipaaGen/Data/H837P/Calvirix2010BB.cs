/*
 * Builds the payer loop 2010BB for a subscriber's payer. The NM1 is seeded from the definition the
 * caller passes and filled with the payer name and payer ID. An N3/N4 address pair is added only
 * when the payer has a first address line, and the result is the only loop in a new EdiLoops.
 */
using Calvirix.Apps.DataDef;
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837P;

namespace Calvirix.Apps.HipaaGen.Data.H837P;

internal class Calvirix2010BB
{
    public static EdiLoops<L2010BB> Create
        (EdiDataItem SegmentNM1, C7Subscriber Sub)
    {
        EdiLoops<L2010BB> loop = new EdiLoops<L2010BB>();
        // Sub.Payer must be non-null, because its Name is read unconditionally below.
        C7Payer Payer = Sub.Payer;
        L2010BB req = new L2010BB();

        req.NM1 = new(SegmentNM1)
        {
            Include = true,

            //' NM102:    Entity type code: 2 = Non-person entity
            //'
            DE_1 = EdiConstant.NM1_ID_PAYER,
            DE_2 = EdiConstant.NM1_TYPE_ENTITY_NON_PERSON,

            //' NM103:    Payer name
            //'
            DE_3 = Payer.Name,

            //' NM108:    Primary identifier code qualifier:  "PI" = Payor ID
            //' NM109:    Primary identifier
            //'
            DE_8 = EdiConstant.ID_PAYER_ID,
            DE_9 = Payer.PayerID
        };
        
        // Payer address:
        //
        if (!string.IsNullOrEmpty(Payer.Addr?.Address1))
        {
            // A null Addr makes Address1 null, which the check treats as absent, so N3 and N4 are
            // written together or not at all.
            req.N3 = new SegmentN3()
            {
                Include = true,

                //  Address line 1
                // 
                DE_1 = Payer.Addr?.Address1,

                //  Address line 2
                // 
                DE_2 = Payer.Addr?.Address2
            };

            req.N4 = new SegmentN4()
            {
                Include = true,

                //  City
                // 
                DE_1 = Payer.Addr?.City,

                //  State
                // 
                DE_2 = Payer.Addr?.State,

                //  Zip
                // 
                DE_3 = Payer.Addr?.Zip
            };
        }

        loop.DataLoops.Add(req);
        return loop;
    }
}
