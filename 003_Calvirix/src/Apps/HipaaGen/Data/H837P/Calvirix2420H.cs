using System.Linq;
using Calvirix.Apps.DataDef;
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837P;

namespace Calvirix.Apps.HipaaGen.Data.H837P;

/// <summary>
/// Creates Loop 2420H.
/// 
/// A location, designated by the organization to deliver service to the patient
/// after completion of treatment. This loop is mandaory when claims are related
/// to ambulance service.
/// </summary>
internal class Calvirix2420H
{
    /// <summary>
    /// Line-level drop-off loop, built like the claim-level 2310F but from the service line. NM103
    /// carries the facility name, and DropOffAddr must be non-null.
    /// </summary>
    public static L2420H Create(C7SvcLine data)
    {
        return new L2420H()
        {
            Include = true,

            NM1 = new SegmentNM1()
            {
                Required = true,

                // NM101: entity ID: 45 = Drop-off Location
                //
                DE_1 = EdiConstant.NM1_ID_DROPOFF_LOCATION,

                // NM102: entity type: 2 = Non-person entity
                //
                DE_2 = EdiConstant.NM1_TYPE_ENTITY_NON_PERSON,

                // NM103: entity name
                //
                DE_3 = data.DropOffFacilityName

            },

            N3 = new SegmentN3
            (
                data.DropOffAddr.Address1,
                data.DropOffAddr.Address2
            ),

            N4 = new SegmentN4(data.DropOffAddr.City, data.DropOffAddr.State, data.DropOffAddr.Zip)
        };
    }
}
