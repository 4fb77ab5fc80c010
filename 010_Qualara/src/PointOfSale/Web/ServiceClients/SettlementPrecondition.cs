/*
 * Precondition data for a settlement on one cash register: its date range, missing card issuer
 * names, per payment option info, register condition at opening, expense and unsettled cash totals
 * and a count of unhandled drafts. The constructor creates both lists empty, while CashRegister
 * and SettlementConditionInRegisterAtOpening stay null until set.
 */
using System;
using System.Collections.Generic;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class SettlementPrecondition
    {
        public SettlementPrecondition()
        {
            MissingCardIssuerNames = new List<string>();
            SimplePaymentOptionInfos = new();
        }

        /// <summary>
        /// This defines the registry in the POS and the organizational unit under which the settlement should be booked.
        /// </summary>
        public CashRegister CashRegister { get; set; } = null!;

        /// <summary>
        /// FromDate is nullable while ToDate is not, so the range may have no start.
        /// </summary>
        public DateTimeOffset? FromDate { get; set; }

        public IList<string> MissingCardIssuerNames { get; set; }

        public SettlementConditionInRegisterAtOpening SettlementConditionInRegisterAtOpening { get; set; } = null!;

        public List<SettlementPaymentOptionInfo> SimplePaymentOptionInfos { get; set; }

        public DateTimeOffset ToDate { get; set; }

        public decimal TotalOutgoingExpensesAmount { get; set; }

        public int UnhandledSettlementDraftsCount { get; set; }

        public decimal UnsettledCashAmount { get; set; }
    }
}
