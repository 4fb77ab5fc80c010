/*
 * Entry line for a converted non-stock appendix: stock item, quantity, discount per unit, nullable
 * cost and sales prices, and many Optional overrides for dates, operators, VAT rate, inclusion
 * flags and source unit.
 */
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ConvertedNonStockEntryModel
    {
        /// <summary>
        /// Only Quantity, DiscountPerUnit and StockItem are neither nullable nor Optional, so when
        /// left unset they simply hold their default values.
        /// </summary>
        public decimal? CostPrice { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> Description { get; set; }
        public decimal DiscountPerUnit { get; set; }

        public Qualara.Core.Contract.Api.Optional<ExternalStockEntryReference> ExternalReference { get; set; }

        public Qualara.Core.Contract.Api.Optional<DateTimeOffset> FinancialDate { get; set; }

        public Qualara.Core.Contract.Api.Optional<bool> IncludeInDbOverride { get; set; }

        public Qualara.Core.Contract.Api.Optional<bool> IncludeInRevenueOverride { get; set; }

        public Qualara.Core.Contract.Api.Optional<int> OperatorId { get; set; }

        public Qualara.Core.Contract.Api.Optional<int> OriginalOperatorId { get; set; }

        public decimal Quantity { get; set; }

        public Qualara.Core.Contract.Api.Optional<DateTimeOffset> RegistrationDate { get; set; }

        public decimal? SalesPrice { get; set; }

        public Qualara.Core.Contract.Api.Optional<decimal> SalesPriceVatRate { get; set; }

        public Qualara.Core.Contract.Api.Optional<int> SourceOrganizationalUnitId { get; set; }

        public StockItem StockItem { get; set; }
    }
}
