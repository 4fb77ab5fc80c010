/*
 * Values supplied for a settlement: opening cash, bank transfer amount, total cash calculation
 * kind, and Optional draft identifier, manual cash total and lists of cash and simple payment
 * summary models.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class SettlementUserData
    {
        public Optional<string> AccountingDraftIdentifier { get; set; }

        public decimal CashAmountAtOpening { get; set; }

        public Optional<IReadOnlyList<CashPaymentSummaryModel>> CashPaymentSummaryModels { get; set; }

        /// <summary>
        /// Optional around a plain decimal, unlike CashAmountAtOpening and
        /// TransferToBankCashAmount, which are always present.
        /// </summary>
        public Optional<decimal> ManualTotalCashAmount { get; set; }

        public Optional<IReadOnlyList<SimplePaymentSummaryModel>> SimplePaymentSummaryModels { get; set; }

        public SettlementTotalCashCalculationKind TotalCashCalculationKind { get; set; }

        /// <summary>
        /// Overførsel til bank
        /// </summary>
        public decimal TransferToBankCashAmount { get; set; }
    }
}
