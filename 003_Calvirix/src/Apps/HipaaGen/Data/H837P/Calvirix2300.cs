/*
 * Builds the claim loop 2300 for one patient from the patient's claim and the configured 2300
 * definition. The CLM total is the sum of the service-line charges, DTP segments follow the
 * configured qualifier list, CN1 is added only when contract data exists, and HI always carries
 * the diagnosis codes. The rendering-provider loop is built only when a rendering provider is set,
 * and the service-line loops are delegated to Calvirix2400 with the same definition. An
 * unsupported DTP qualifier, a missing accident date or an empty diagnosis list throws and stops
 * the build.
 */
using Calvirix.Apps.DataDef;
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837P;

namespace Calvirix.Apps.HipaaGen.Data.H837P;

internal class Calvirix2300
{
    public static EdiLoops<L2300> Create(Hipaa837PConfiguration config, C7Patient Patient)
    {
        var Loop2300Def = config.Hipaa837P.Loop2000B.Loop2300;
        EdiLoops<L2300> loop2300 = new();
        L2300 Loop2300 = new L2300()
        {
            // Although Loop 2300 can only be executed if claim data is existed,
            // the user can exclude its execute via its "Include" property.
            //
            Include = true
        };

        C7Claim claim = Patient.Claim;

        // CLM02 is recomputed from the same Charge values that loop 2400 writes to SV1, rather
        // than read from a stored claim total.
        Loop2300.CLM = new SegmentCLM(Loop2300Def.SegmentCLM)
        {
            Include = true,

            DE_1 = claim.PatientControlNo,
            DE_2 = ClaimChargeAmount(Patient.Claim),
            DE_5 = CreateHCLocation(Patient.Claim),
            DE_6 = claim.ProviderSOF,
            DE_7 = claim.ProviderAcceptAssignment,
            DE_8 = claim.BenefitAssignment,
            DE_9 = claim.ROI,
            DE_10 = claim.PatientSignaureSource,
            DE_11 = CreateRelatedCause(Patient.Claim),
            DE_12 = null,
            DE_20 = claim.DelayReasonCode
        };

        // Each configured ID becomes one DTP, and a null list leaves DTP unset.
        if (Loop2300Def.SegmentDTP.IDs != null)
        {
            Loop2300.DTP = new();
            foreach (var id in Loop2300Def.SegmentDTP.IDs)
            {
                Loop2300.DTP.Add(CreateDTP(id, Patient));
            }
        }

        // CN1 (contract information) is written when the claim carries one.
        if (claim.CN1 != null)
        {
            Loop2300.CN1 = new(Loop2300Def.SegmentCN1)
            {
                Include = true,
                DE_1 = claim.CN1.Code,
                DE_2 = claim.CN1.Amount,
                DE_3 = claim.CN1.Percent,
                DE_4 = claim.CN1.ReferenceID,
                DE_5 = claim.CN1.TermDiscountPercent,
                DE_6 = claim.CN1.VersionID,
            };
        }

        Loop2300.HI = CreateHIDiagnosticCodes(Loop2300Def.SegmentHI, Patient);

        // Loop 2310B
        //
        if (claim.RenderingProvider != null)
        {
            // Without a rendering provider, L2310Bs keeps its default value.
            Loop2300.L2310Bs = Calvirix2310B.Create(claim);
        }

        // Loop 2400
        //
        Loop2300.L2400s = Calvirix2400.Create(Loop2300Def, Patient);

        loop2300.DataLoops.Add(Loop2300);

        return loop2300;
    }

  /// <summary>
  /// An empty line list gives 0. Math.Round with no mode rounds halves to even, so charges of
  /// 100.005 and 20 sum to 120.005 and become 120.00.
  /// </summary>
  static private decimal ClaimChargeAmount(C7Claim claim)
  {
    decimal amount = 0;
    foreach (var charge in claim.ServiceLines)
    {
      amount += charge.Charge;
    }
    return System.Math.Round(amount, 2);
  }

    /// <summary>
    /// Create C023 for CLM05 - Healthcare Service Location Information.
    /// </summary>
    static private CompositeC023 CreateHCLocation(C7Claim claim)
    {
        string FacilityCode = claim.FacilityCode;
        string Freq = claim.Frequence;

        return new CompositeC023
            (FacilityCode, EdiConstant.FACILITY_CODE_QUALIFIER_PLACE_OF_SERVICE,Freq);
            
    }

    /// <summary>
    /// Create C024 for CLM11 - Related Causes Information.
    /// </summary>
    /// <returns>
    /// C024 whose attribute Include is set to true, when there is accident date,
    /// otherwise null.
    /// </returns> 
  static private CompositeC024 CreateRelatedCause(C7Claim claim)
  {
        // Only the presence of an accident date decides the result; the cause codes and state are
        // copied as they are, and CLM11-03 stays null.
        CompositeC024 relatedCause = null;
        if (claim.AccidentDate.HasValue)
        {
            relatedCause = new()
            {
                DE_1 = claim.RelatedCauseCode1,
                DE_2 = claim.RelatedCauseCode2,
                DE_3 = null,
                DE_4 = claim.AutoAccidentState,
                DE_5 = claim.AutoAccidentCC
            };
        }

        return relatedCause;
  }

    /// <summary>
    /// Only the accident qualifier is handled, writing D8 and the accident date. An accident ID
    /// without a date throws, and so does any other ID.
    /// </summary>
    private static SegmentDTP CreateDTP(string id, C7Patient Patient)
    {
        SegmentDTP req = new SegmentDTP()
        {
            Include = true,

            DE_1 = id
        };

        if (id == EdiConstant.DATE_TIME_QUALIFIER_ACCIDENT)
        {
            req.DE_2 = EdiConstant.DATE_FORMAT_YYYYMMDD;
            if (Patient.Claim.AccidentDate.HasValue)
                req.DE_3 = Patient.Claim.AccidentDate.Value.ToEdiString();
            else
                throw new System.Exception("Claim does not have accident date.");
        }
        else
        {
            throw new System.NotImplementedException($"DTP segment with ID {id} is not defined");
        }
       
        return req;
    }

    /// <summary>
    /// All codes go into one HI segment at positions 1, 2, 3 and so on, with the first qualified as
    /// principal and the rest as other. For example, codes A, B, C give HI01 ABK:A, HI02 ABF:B and
    /// HI03 ABF:C.
    /// </summary>
    private static EdiSegments<SegmentHI> CreateHIDiagnosticCodes(EdiDataItem HI, C7Patient Patient)
    {
        if (Patient.Claim.DiagCodes.Count == 0)
            throw new System.Exception($"Patient {Patient.Name.First} {Patient.Name.Last} do not have any diagnostic code.");

        EdiSegments<SegmentHI> Segments = new();

        SegmentHI req = new SegmentHI(HI);
        for(int i = 0; i < Patient.Claim.DiagCodes.Count; i++)
        {
            string code = Patient.Claim.DiagCodes[i];
            var composite = CreateDiagnosticCode(i == 0 ? EdiConstant.HI_HEALTHCARE_PRINCIPAL_DIAGNOSTIC_CODE : EdiConstant.HI_HEALTHCARE_OTHER_DIAGNOSTIC_CODE, code);
            req.SetValue(i + 1, composite);
        }

        Segments.Add(req);
        return Segments;
    }

    private static EdiSegments<SegmentHI> CreateHIConditionCodes(EdiDataItem HI, C7Patient Patient)
    {
        return null;
    }

    private static CompositeC022 CreateDiagnosticCode(string Qualifier, string Code)
    {
        return new()
        {
                DE_1 = Qualifier,
                DE_2 = Code
        };
    }
}
