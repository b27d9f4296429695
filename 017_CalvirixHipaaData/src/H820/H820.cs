/*
 * Plain data classes for a premium-payment transaction. C820 holds the receiver, the payer, the
 * intermediary banks, and remittances at organization level and per individual. Each remittance
 * holds detail rows with reference pairs, paid and billed amounts, due and coverage dates, and an
 * adjustment. Organization details also carry allowance or charge entries and member counts. None
 * of the classes has logic, and no list is initialized, so every list property is null until
 * something assigns it.
 */
using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.H820
{
    public class C820 : TransactionSet
    {
        public USProvider PremiumReceiver { get; set; }
        public USPayer PremiumPayer { get; set; }
        public List<USPerson> IntermediaryBanks { get; set; }

        public OrganizationRemittance OrgRemittance { get; set; }
        public List<IndividualRemittance> InidividualRemittances { get; set; }

        /// <summary>
        /// Only hands the CST to the TransactionSet base; all the properties declared here start
        /// unset.
        /// </summary>
        public C820(CST st) : base(st) { }
    }

    public class OrganizationRemittance
    {
        public Int32 AssignedNo { get; set; }
        public string IdQualifier { get; set; }
        public string IdCode { get; set; }
        /// <summary>
        /// Nullable so that an absent adjustment stays null, which is distinct from an explicit 0.
        /// </summary>
        public decimal? AdjustmentAmount { get; set; }
        public string AdjustmentCode { get; set; }
        public List<OrgRemittanceDetail> Details { get; set; }
    }   //OrganizationRemittance

    public class OrgRemittanceDetail
    {
        public string ReferenceQualifier { get; set; }
        public string ReferenceID { get; set; }
        public string PaymentActionCode { get; set; }
        public decimal? PaidAmount { get; set; }
        public decimal? BilledAmount { get; set; }
        public string OrgReferenceQualifier { get; set; }
        public string OrgReferenceID { get; set; }
        /// <summary>
        /// Nullable dates let a detail row leave any of its three dates absent without a
        /// placeholder value.
        /// </summary>
        public DateTime? DueDate { get; set; }
        public DateTime? CoverBeginDate { get; set; }
        public DateTime? CoverEndDate { get; set; }
        public List<AllowanceCharge> Charges { get; set; }
        public List<MemberCount> MemberCounts { get; set; }
        public decimal? AdjustmentAmount { get; set; }
        public string AdjustmentCode { get; set; }
    }   //OrgRemittanceDetail

    public class MemberCount
    {
        public Int32 AssignedID { get; set; }
        public Int32 HeadCount { get; set; }
        public string Coverage { get; set; }
    }   //MemberCount

    public class AllowanceCharge
    {
        public string Code { get; set; }
        /// <summary>
        /// Unlike the remittance amounts, this one is not nullable, so an unset charge reads as 0.
        /// </summary>
        public decimal Amount { get; set; }
    }   //AllowanceCharge

    public class IndividualRemittance
    {
        public Int32 AssignedNo { get; set; }
        public string IdQualifier { get; set; }
        public string IdCode { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string IndividualIdQualifier { get; set; }
        public string IndividualIdCode { get; set; }
        public decimal? AdjustmentAmount { get; set; }
        public string AdjustmentCode { get; set; }
        /// <summary>
        /// Individual detail rows have no PaymentActionCode, charge list or member count, unlike
        /// OrgRemittanceDetail.
        /// </summary>
        public List<IndRemittanceDetail> Details { get; set; }
    }   //IndividualRemittance

    public class IndRemittanceDetail
    {
        public string ReferenceQualifier { get; set; }
        public string ReferenceID { get; set; }
        public decimal? PaidAmount { get; set; }
        public decimal? BilledAmount { get; set; }
        public string OrgReferenceQualifier { get; set; }
        public string OrgReferenceID { get; set; }
        public DateTime? DueDate { get; set; }
        public DateTime? CoverBeginDate { get; set; }
        public DateTime? CoverEndDate { get; set; }
        public decimal? AdjustmentAmount { get; set; }
        public string AdjustmentCode { get; set; }
    }   //IndRemittanceDetail
}
