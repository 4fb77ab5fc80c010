/*
 * A cash register settlement. It holds opening, expected, movement, difference, total and
 * bank-transfer cash amounts, the sales, refunds and outgoing expenses it covers, accounting
 * appendices and flow links, card reader status history, and an optional Z report. Its state and
 * accounting processing state are tracked separately. The constructor fills every collection with
 * an empty list, so a new settlement can be iterated and appended to without null checks.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace Qualara.PointOfSale.Web.ServiceClients {
    [DebuggerDisplay("Settlement Id={Id}")]
    public class Settlement {
        public int? AccountingAppendixNumber { get; set; }
        public string AccountingDraftIdentifier { get; set; }
        public IList<SettlementAccountingFlowRelation> AccountingFlows { get; set; }
        public SettlementAccountingProcessingState AccountingProcessingState { get; set; }
        public List<SettlementAppendix> Appendicies { get; set; }
        public IList<SettlementCardReaderStatusEntry> CardReaderStatusEntries { get; set; }
        /// <summary>
        /// The cash amounts are plain decimals, and no relation between them is computed or checked
        /// here. They are only stored.
        /// </summary>
        public decimal CashAmountAtOpening { get; set; }
        public CashRegister CashRegister { get; set; }
        public ModificationInfo CreatedInfo { get; set; }
        public string Description { get; set; }
        public decimal DifferenceCashAmount { get; set; }
        public string ErrorInfo { get; set; }
        public decimal ExpectedCashAmount { get; set; }
        /// <summary>
        /// The first and last numeric sale identifiers are nullable, so a settlement with no sales
        /// can leave them unset.
        /// </summary>
        public int? FirstCreatedSaleIdentifierNumeric { get; set; }
        public int Id { get; set; }
        public string Identifier { get; set; }
        public int? IdentifierNumeric { get; set; }
        public int? LastCreatedSaleIdentifierNumeric { get; set; }
        /// <summary>
        /// Nullable, unlike TotalCashAmount, so a manual total that was never entered stays
        /// distinct from zero.
        /// </summary>
        public decimal? ManualTotalCashAmount { get; set; }
        public decimal MovementCashAmount { get; set; }
        public int OperatorId { get; set; }
        public string OperatorName { get; set; }
        public int OrganizationalUnitId { get; set; }
        public List<OutgoingExpense> OutgoingExpenses { get; set; }
        public int? PerformedByAgentProfileId { get; set; }
        public NullableTraceInfo PerformedInfo { get; set; }
        public List<SaleRefund> SaleRefunds { get; set; }
        public List<Sale> Sales { get; set; }
        public DateTimeOffset SettlementDate { get; set; }
        public SettlementState State { get; set; }
        public decimal TotalCashAmount { get; set; }
        /// <summary>
        /// Records which kind of calculation produced TotalCashAmount. The calculation itself does
        /// not happen here.
        /// </summary>
        public SettlementTotalCashCalculationKind TotalCashCalculationKind { get; set; }
        public decimal TotalOutgoingExpensesAmount { get; set; }
        public decimal TransferToBankCashAmount { get; set; }
        public decimal UnsettledCashAmountAtOpening { get; set; }
        public ModificationInfo UpdatedInfo { get; set; }
        public CashRegisterReport ZReport { get; set; }
        /// <summary>
        /// ZReportId and ZReport are separate members, so the id can be set while the object is
        /// null.
        /// </summary>
        public int? ZReportId { get; set; }

        /// <summary>
        /// AccountingFlows and CardReaderStatusEntries are exposed as IList, while the other
        /// collections are List. All of them get a fresh empty List.
        /// </summary>
        public Settlement() {
            AccountingFlows = new List<SettlementAccountingFlowRelation>();
            Appendicies = new List<SettlementAppendix>();
            CardReaderStatusEntries = new List<SettlementCardReaderStatusEntry>();
            OutgoingExpenses = new List<OutgoingExpense>();
            SaleRefunds = new List<SaleRefund>();
            Sales = new List<Sale>();
        }
    }
}
