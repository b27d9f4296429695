/*
 * Builds one patient record of an 837 file from a parsed EDI node tree. The PAT segment supplies
 * the relationship, death date, weight and pregnancy flag, and a name loop supplies the person.
 * Each Loop 2300 node becomes a claim whose concrete type depends on the file's HIPAA standard.
 * Both constructors go through PatientNew, which builds Claims before deriving the other-insured
 * name, policy and plan from the first claim.
 */
using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.H837
{
    public class Patient:IFormattable
    {
        public string RelationshipCode { get; set; }
        public DateTime? DOD { get; set; }
        public string Pregnant { get; set; }
        public double? Weight { get; set; }
        public USPerson Person { get; set; }
        public string CasualtyClaimNo { get; set; }
        public USContact CasualtyClaimContact { get; set; }
        public List<Claim> Claims { get; set; }
        public string OtherInsuredName { get; set; }
        public string Policy { get; set; }
        public string Plan { get; set; }
        /// <summary>
        /// Used for a patient held in its own hierarchical level: PAT, Loop 2010CA and every Loop
        /// 2300 are searched for under that level's document node.
        /// </summary>
        public Patient(CHL pat)
        {
            clsNodeD root = pat.DocNode;
            clsNodeD nd = CUtil.LocateSegment(root, "PAT");
            clsNodeD nd2010CA = CUtil.FindNode(root, "Loop 2010CA");
            List<clsNodeD> ndClaims = CUtil.FindNodes(root, "Loop 2300");
            PatientNew(nd, nd2010CA, ndClaims);
        }

        /// <summary>
        /// Used when the subscriber is the patient: the caller passes the subscriber's own name
        /// loop as ndPatient, and RelationshipCode is then forced to "18" after PatientNew,
        /// replacing any value read from PAT element 1.
        /// </summary>
        public Patient(clsNodeD ndPAT, clsNodeD ndPatient, List<clsNodeD> ndClaims)
        {
            PatientNew(ndPAT, ndPatient, ndClaims);

            RelationshipCode = "18";
        }

        private void PatientNew(clsNodeD ndPAT, clsNodeD ndPatient, List<clsNodeD> ndClaims)
        {
            // PAT is optional; without it these four fields stay null.
            if (ndPAT != null)
            {
                RelationshipCode = CUtil.GetDE(ndPAT, 1);
                Pregnant = CUtil.GetDE(ndPAT, 9);
                DOD = EdiDate.ParseDateTime(CUtil.GetDE(ndPAT, 6));
                Weight = CUtil.GetDeAsDouble(ndPAT, 8);
            }

            Person = USPerson.Create(ndPatient);

            // ndPatient must be non-null here because its EdiFile is read. A standard outside the
            // six listed leaves Claims as an empty list rather than null.
            HIPAA_STD ediStd = ndPatient.EdiFile.HipaaStd;
            Claims = new List<Claim>();
            switch (ediStd)
            {
                case HIPAA_STD.X4010_837P:
                case HIPAA_STD.X5010_837P:
                    foreach (clsNodeD nd2300 in ndClaims)
                    {
                        Claims.Add(new ClaimP(nd2300));
                    }
                    break;
                case HIPAA_STD.X4010_837I:
                case HIPAA_STD.X5010_837I:
                    foreach (clsNodeD nd2300 in ndClaims)
                    {

                        Claims.Add(new ClaimI(nd2300));
                    }
                    break;
                case HIPAA_STD.X4010_837D:
                case HIPAA_STD.X5010_837D:
                    foreach (clsNodeD nd2300 in ndClaims)
                    {
                        Claims.Add(new ClaimD(nd2300));
                    }
                    break;
            }
            // Both helpers read Claims, so they must run after the switch has filled it.
            GetOtherInsuredName();
            GetOtherInsurancePolicyAndPlan();
        }

        public override string ToString()
        {
            return ToString("G");
        }

        public string ToString(string format)
        {
            return ToString(format, null);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            return Person?.ToString(format, formatProvider);
        }
        /// <summary>
        /// Only the first non-null other subscriber on the first claim is used, with its name
        /// formatted as "N"; the result can still be null if that subscriber has no person or name.
        /// </summary>
        private void GetOtherInsuredName()
        {
            if (Claims != null && Claims.Count > 0)
            {
                Claim c = Claims[0];
                if (c.OtherSubscribers != null)
                {
                    foreach (OtherSubscriber os in c.OtherSubscribers)
                    {
                        if (os != null)
                        {
                            OtherInsuredName = os.OtherSubscriberPerson?.Name?.ToString("N");
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same selection as GetOtherInsuredName, so Policy and Plan come from the same
        /// other subscriber whose name was taken.
        /// </summary>
        private void GetOtherInsurancePolicyAndPlan()
        {
            if (Claims != null && Claims.Count > 0)
            {
                Claim c = Claims[0];
                if (c.OtherSubscribers != null)
                {
                    foreach (OtherSubscriber os in c.OtherSubscribers)
                    {
                        if (os != null)
                        {
                            Policy = os.GroupPolicyNumber;
                            Plan = os.InsuredGroupName;
                            break;
                        }
                    }
                }
            }
        }
    }
}
