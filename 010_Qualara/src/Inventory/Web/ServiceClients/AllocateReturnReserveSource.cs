/*
 * Carries one return-reserve allocation input and implements the same IAllocateReserveSourceBase
 * as the plain allocation source, but it has no AllowNegativeStock flag.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients;

public class AllocateReturnReserveSource : IAllocateReserveSourceBase
{
    /// <summary>
    /// This is a nullable decimal rather than an Optional wrapper, so null is how the cost price is
    /// left unset.
    /// </summary>
    public decimal? CostPrice { get; set; }
    public Optional<ExternalStockEntryReference> CreditNoteExternalReference { get; set; }
    public Optional<int?> CustomerActorId { get; set; }
    public Optional<string> Description { get; set; }
    public Optional<decimal> DiscountPerUnit { get; set; }
    public Optional<ExternalStockEntryReference> ExternalReference { get; set; }
    public Optional<DateTimeOffset?> FinancialDate { get; set; }
    public Optional<bool> IncludeInDbOverride { get; set; }
    public Optional<bool> IncludeInRevenueOverride { get; set; }
    public Optional<bool> IsInstancePurchase { get; set; }
    /// <summary>
    /// None of these properties is required, so an unassigned plain int id stays 0.
    /// </summary>
    public int OperatorId { get; set; }
    public int OrganizationalUnitId { get; set; }
    public Optional<int> OriginalOperatorId { get; set; }
    public int ProductLocationId { get; set; }
    public decimal Quantity { get; set; }
    /// <summary>
    /// A plain decimal always has a value and defaults to 0 when it is not assigned.
    /// </summary>
    public decimal SalesPrice { get; set; }
    public Optional<decimal> SalesPriceVatRate { get; set; }
    public int SourceOrganizationalUnitId { get; set; }
    public Optional<DateTimeOffset> StockDate { get; set; }
    public StockItem StockItem { get; set; }
}
