/*
 * Data model of one settlement for a cash register and organizational unit, holding the period
 * bounds, cash figures, operators, per payment option summaries, state and a precondition
 * snapshot. The constructor creates empty Operators and SimplePaymentTypeSummaries lists, so both
 * start non-null and can be added to at once.
 */
using System;
using System.Collections.Generic;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class SettlementModel
    {
        public SettlementModel()
        {
            Operators = new();
            SimplePaymentTypeSummaries = new();
        }

        /// <summary>
        /// Nullable, so a settlement may exist without an accounting appendix number.
        /// </summary>
        public int? AccountingAppendixNumber { get; set; }

        public decimal CashAmountAtOpening { get; set; }

        public decimal CashPaymentsAmount { get; set; }

        /// <summary>
        /// Summary of actual handled cash money per denomination. Only relevant to provide when handling cash.
        /// </summary>
        public CashPaymentSummary CashPaymentSummary { get; set; } = null!;

        public int CashRegisterId { get; set; }

        public DateTimeOffset? FromDate { get; set; }

        public int Id { get; set; }

        public decimal? ManualTotalCashAmount { get; set; }
        
        public List<EntityDescriptor> Operators { get; set; }

        public int OrganizationalUnitId { get; set; }

        public SettingLevel PerformedByAgentProfileSettingLevel { get; set; }

        /// <summary>
        /// Usually the end of the current day.
        /// </summary>
        public DateTimeOffset PeriodEnd { get; set; }

        public DateTimeOffset PeriodStart { get; set; }

        public Optional<IReadOnlyList<SettlementItemQuantity>> Quantities { get; set; }

        /// <summary>
        /// Settlement, SettlementPrecondition and CashPaymentSummary use null!, which only silences
        /// nullable warnings: each reads as null until something assigns it.
        /// </summary>
        public Settlement Settlement { get; set; } = null!;

        public SettlementPrecondition SettlementPrecondition { get; set; } = null!;

        public List<SimplePaymentSummary> SimplePaymentTypeSummaries { get; set; }

        public SettlementState State { get; set; }

        public decimal TransferToBankCashAmount { get; set; }
    }
}
