using System.Linq;
using Calvirix.Apps.DataDef;
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837P;

namespace Calvirix.Apps.HipaaGen.Data.H837P;

/// <summary>
/// Creation of the Loop 2420G.
/// 
/// A location within the organization designated to deliver service to the patient prior to
/// commencement of treatment. This loop is mandaory when claims are related to ambulance service.
/// </summary>
internal class Calvirix2420G
{
    /// <summary>
    /// Line-level pickup loop, built like the claim-level 2310E but from the service line's
    /// address. PickUpAddr must be non-null.
    /// </summary>
    public static L2420G Create(C7SvcLine data)
    {
        return new L2420G()
        {
            Include = true,

            NM1 = new SegmentNM1()
            {
                Required = true,

                // NM101: entity ID: PW = Pickup Location
                //
                DE_1 = EdiConstant.NM1_ID_PICKUP_LOCATION,

                // NM102: entity type: 2 = Non-person entity
                //
                DE_2 = EdiConstant.NM1_TYPE_ENTITY_NON_PERSON
            },

            N3 = new SegmentN3
            (
                data.PickUpAddr.Address1,
                data.PickUpAddr.Address2
            ),

            N4 = new SegmentN4(data.PickUpAddr.City, data.PickUpAddr.State, data.PickUpAddr.Zip)
        };
    }
}
