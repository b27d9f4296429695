/*
 * Builds an 837 subscriber from its hierarchical level. SBR supplies the payer responsibility,
 * relationship, group and filing codes, Loop 2010BA supplies the person and casualty data, and the
 * payer loop is chosen by HIPAA standard. Patients then come either from the subscriber's own
 * level when the relationship code is "18", or from each child level of the transaction set whose
 * parent ID matches this subscriber. Formatting delegates to the person.
 */
using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.H837
{
    public class Subscriber:IFormattable
    {
        public string PayerResponsibilityCode { get; set; }
        public string PatientRelationCode { get; set; }
        public string GroupPolicyNumber { get; set; }
        public string GroupPolicyName { get; set; }
        public string InsuranceType { get; set; }
        public string ClaimFilingCode { get; set; }
        public USPerson Person { get; set; }
        public string CasualtyClaimNo { get; set; }
        public USContact CasualtyClaimContact { get; set; }
        public USPayer Payer { get; set; }
        public List<Patient> Patients { get; set; }

        public Subscriber(CHL sub, CST st)
        {
            clsNodeD root = sub.DocNode;
            clsNodeD ndSBR = CUtil.LocateSegment(root, "SBR");
            if (ndSBR != null)
            {
                PayerResponsibilityCode = CUtil.GetDE(ndSBR, 1);
                PatientRelationCode = CUtil.GetDE(ndSBR, 2);
                GroupPolicyNumber = CUtil.GetDE(ndSBR, 3);
                GroupPolicyName = CUtil.GetDE(ndSBR, 4);
                InsuranceType = CUtil.GetDE(ndSBR, 5);
                ClaimFilingCode = CUtil.GetDE(ndSBR, 9);
            }
            clsNodeD ndLoop2010BA= CUtil.FindNode(root, "Loop 2010BA");
            // When several REF segments carry qualifier Y4, the last one sets CasualtyClaimNo.
            foreach (clsNodeD nd in CUtil.LocateSegments(ndLoop2010BA, "REF"))
            {
                if (CUtil.GetDE(nd, 1) == "Y4")
                {
                    CasualtyClaimNo = CUtil.GetDE(nd, 2);
                }
            }
            CasualtyClaimContact = new USContact(ndLoop2010BA);
            Person = USPerson.Parse(root, "Loop 2010BA");
            // Only 4010 institutional files read the payer from Loop 2010BC; every other standard
            // uses Loop 2010BB.
            if (st.EdiFile.HipaaStd == HIPAA_STD.X4010_837I)
            {
                Payer = USPayer.Parse(root, "Loop 2010BC");
            }
            else
            {
                Payer = USPayer.Parse(root, "Loop 2010BB");
            }

            Patients = new List<Patient>();
            
            // Here the subscriber is the patient: PAT and the claims are read from the
            // subscriber's own level, and its name loop serves as the patient's. This produces
            // exactly one Patient.
            if (PatientRelationCode == "18")
            {
                clsNodeD ndPAT = CUtil.LocateSegment(root, "PAT");
                List<clsNodeD> ndClaim = CUtil.FindNodes(root, "Loop 2300");
                Patient pat = new Patient(ndPAT,ndLoop2010BA, ndClaim);
                Patients.Add(pat);
            }
            else
            {                
                // Child levels are found by scanning every HL entry in the dictionary's
                // enumeration order; no matching child leaves Patients empty.
                foreach (CHL p in st.HLXs.Values)
                {
                    if (p.ParentID == sub.MyID)
                    {
                        Patients.Add(new Patient(p));
                    }
                }
            }

        }

        public HealthInsurance Insurance()
        {
            HealthInsurance hi;
            // ToUpper makes the match case-insensitive, so "mb" also gives MediCare, and unlisted
            // codes give Other. ClaimFilingCode must be non-null here.
            switch(ClaimFilingCode.ToUpper())
            {
                case "MB": hi = HealthInsurance.MediCare; break;
                case "MC": hi = HealthInsurance.MediCaid; break;
                case "CH": hi = HealthInsurance.Champus; break;
                default: hi = HealthInsurance.Other; break;
            }
            return hi;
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
    }
}
