/*
 * Describes one outgoing payment option: the financial account it books to and its contra account,
 * audit info, display and system names, ordering, type, and flags for how the option behaves.
 */
using Qualara.Core.Contract.Api.Audit;
using System;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// The debugger shows Id and SystemName, not DisplayName.
    /// </summary>
    [DebuggerDisplay("OutgoingPaymentOption Id={Id} SystemName={SystemName}")]
    public class OutgoingPaymentOption
    {
        /// <summary>
        /// Each account is held both as an object and as its id, so either may be set; nothing here
        /// keeps the two in step.
        /// </summary>
        public FinancialAccount ContraFinancialAccount { get; set; }
        public int ContraFinancialAccountId { get; set; }
        public ModificationInfo CreatedInfo { get; set; }
        public string DisplayName { get; set; }
        public FinancialAccount FinancialAccount { get; set; }
        public int FinancialAccountId { get; set; }
        /// <summary>
        /// Null means no foreign currency id is set.
        /// </summary>
        public int? ForeignCurrencyId { get; set; }
        public int Id { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsNegativeValueAllowed { get; set; }
        public bool IsOpenCashDrawerNeeded { get; set; }
        public bool NeedAutomaticPayment { get; set; }
        public bool NeedVoucherNumber { get; set; }
        public int Order { get; set; }
        public bool ShouldBeCountedAtSettlement { get; set; }
        public string SystemName { get; set; }
        public PaymentOptionType Type { get; set; }
        public ModificationInfo UpdatedInfo { get; set; }
    }
}
