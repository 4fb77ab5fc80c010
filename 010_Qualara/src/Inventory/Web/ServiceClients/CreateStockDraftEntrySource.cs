/*
 * Describes one stock draft entry inside CreateStockDraftEntriesCommand or
 * CreateStockAppendixWithDraftEntriesCommand. It has no required members and no draft or appendix
 * id; the enclosing commands carry StockAppendixId or a CreateStockAppendixSource instead. Beyond
 * the fields it shares with CreateStockDraftEntryCommand, it can list product instances through
 * InstanceIds or InstanceDraftSources.
 */
using Qualara.Core.Contract.Api;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateStockDraftEntrySource
    {
        public Optional<string> AlternativeAppendixNumber { get; set; }
        public Optional<decimal> CostPrice { get; set; }
        /// <summary>
        /// Count, OrganizationalUnitId, ProductId, ProductLocationId and StockDate are plain
        /// values, so any one left out stays 0 or its default.
        /// </summary>
        public decimal Count { get; set; }
        public Optional<ExternalStockEntryReference> CreditNoteExternalReference { get; set; }
        /// <summary>
        /// Several ids are Optional&lt;int?&gt;, so a null can sit inside the Optional; the
        /// matching fields of CreateStockDraftEntryCommand use Optional&lt;int&gt; instead.
        /// </summary>
        public Optional<int?> CustomerActorId { get; set; }
        public Optional<string> Description { get; set; }
        public Optional<ExternalStockEntryReference> ExternalReference { get; set; }
        public Optional<System.DateTimeOffset> FinancialDate { get; set; }
        public Optional<decimal> InitialCostPrice { get; set; }
        public Optional<decimal> InitialSalesPrice { get; set; }
        public Optional<int?> InitialSalesPriceTypeId { get; set; }
        public Optional<IList<StockProductInstanceDraftSource>> InstanceDraftSources { get; set; }
        public Optional<IList<int>> InstanceIds { get; set; }
        public Optional<bool> IsSecondHand { get; set; }
        public Optional<bool> IsUsed { get; set; }
        public int OrganizationalUnitId { get; set; }
        public int ProductId { get; set; }
        public int ProductLocationId { get; set; }
        public Optional<decimal> SalesPrice { get; set; }
        public Optional<int?> SalesPriceTypeId { get; set; }
        public Optional<StockDraftEntrySourceModel> Source { get; set; }
        public System.DateTimeOffset StockDate { get; set; }
        public Optional<int?> SupplierActorId { get; set; }
        public Optional<bool> SuppressAccountingGeneration { get; set; }
        public int? VariantId { get; set; }
    }
}
