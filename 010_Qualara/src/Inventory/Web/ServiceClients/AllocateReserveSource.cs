/*
 * Carries one reserve allocation input: stock item, product location, organizational units,
 * operator and quantity, plus optional prices, references, dates and include overrides. It
 * implements IAllocateReserveSourceBase, which the return variant implements too.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients;

public class AllocateReserveSource : IAllocateReserveSourceBase
{
    /// <summary>
    /// Only this source has this flag; the return variant leaves it out.
    /// </summary>
    public bool AllowNegativeStock { get; set; }
    /// <summary>
    /// Both prices here are Optional-wrapped, whereas the return variant types CostPrice as
    /// decimal? and SalesPrice as a plain decimal.
    /// </summary>
    public Optional<decimal> CostPrice { get; set; }
    public Optional<ExternalStockEntryReference> CreditNoteExternalReference { get; set; }
    public Optional<int?> CustomerActorId { get; set; }
    public Optional<string> Description { get; set; }
    public Optional<decimal> DiscountPerUnit { get; set; }
    public Optional<ExternalStockEntryReference> ExternalReference { get; set; }
    /// <summary>
    /// FinancialDate wraps a nullable date, so it can carry null inside the wrapper, while
    /// StockDate wraps a non-nullable date.
    /// </summary>
    public Optional<DateTimeOffset?> FinancialDate { get; set; }
    public Optional<bool> IncludeInDbOverride { get; set; }
    public Optional<bool> IncludeInRevenueOverride { get; set; }
    public Optional<bool> IsInstancePurchase { get; set; }
    public int OperatorId { get; set; }
    public int OrganizationalUnitId { get; set; }
    public Optional<int> OriginalOperatorId { get; set; }
    public int ProductLocationId { get; set; }
    public decimal Quantity { get; set; }
    public Optional<decimal> SalesPrice { get; set; }
    public Optional<decimal> SalesPriceVatRate { get; set; }
    public int SourceOrganizationalUnitId { get; set; }
    public Optional<DateTimeOffset> StockDate { get; set; }
    public StockItem StockItem { get; set; }
}
