/*
 * Describes a request to create one stock draft entry and is answered with a
 * StockDraftEntryReference, the element type of the References lists in both draft entry results.
 * Through IMayDependOnInputCommand it names StockAppendixCreateResult, which
 * CreateStockAppendixCommand returns, as a possible input. Unlike CreateStockDraftEntrySource, it
 * carries its own AppendixNo and StockDraftId, plus currency fields and OriginalStockDate.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateStockDraftEntryCommand : ICommandWithResult<StockDraftEntryReference>, IMayDependOnInputCommand<StockAppendixCreateResult>
    {
        /// <summary>
        /// ModelUpdates starts as an empty list.
        /// </summary>
        public CreateStockDraftEntryCommand()
        {
            ModelUpdates = new System.Collections.Generic.List<IModelUpdateContract<StockDraftEntry>>();
        }

        public Optional<string> AlternativeAppendixNumber { get; set; }
        public required int AppendixNo { get; set; }
        /// <summary>
        /// Each price has a plain field and an InCurrency field, with CurrencyExchangeRate and
        /// CurrencySystemName alongside, and all of them are Optional.
        /// </summary>
        public Optional<decimal> CostPrice { get; set; }
        public Optional<decimal> CostPriceInCurrency { get; set; }
        /// <summary>
        /// Count is a decimal, so the type admits fractional quantities.
        /// </summary>
        public required decimal Count { get; set; }
        public Optional<ExternalStockEntryReference> CreditNoteExternalReference { get; set; }
        public Optional<decimal> CurrencyExchangeRate { get; set; }
        public Optional<string> CurrencySystemName { get; set; }
        public Optional<int> CustomerActorId { get; set; }
        public Optional<string> Description { get; set; }
        public Optional<ExternalStockEntryReference> ExternalReference { get; set; }
        public Optional<System.DateTimeOffset> FinancialDate { get; set; }
        public Optional<decimal> InitialCostPrice { get; set; }
        public Optional<decimal> InitialSalesPrice { get; set; }
        public Optional<int> InitialSalesPriceTypeId { get; set; }
        public System.Collections.Generic.List<IModelUpdateContract<StockDraftEntry>> ModelUpdates { get; set; }
        public required int OrganizationalUnitId { get; set; }
        public Optional<System.DateTimeOffset> OriginalStockDate { get; set; }
        public required int ProductId { get; set; }
        public required int ProductLocationId { get; set; }
        public Optional<decimal> SalesPrice { get; set; }
        public Optional<decimal> SalesPriceInCurrency { get; set; }
        public Optional<int> SalesPriceTypeId { get; set; }
        public Optional<StockDraftEntrySourceModel> Source { get; set; }
        public required System.DateTimeOffset StockDate { get; set; }
        public required int StockDraftId { get; set; }
        public Optional<int> SupplierActorId { get; set; }
        /// <summary>
        /// VariantId is plain nullable, neither required nor Optional, so it defaults to null.
        /// </summary>
        public int? VariantId { get; set; }
    }
}
