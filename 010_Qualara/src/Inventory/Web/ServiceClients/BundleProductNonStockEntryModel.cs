/*
 * Describes a non-stock entry for a bundle product. Only the product id and quantity are plain
 * values; the operator ids, source unit, dates, VAT rate, description, reference and include
 * overrides are all optional.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients;

public class BundleProductNonStockEntryModel
{
    public Optional<string> Description { get; set; }
    public Optional<ExternalStockEntryReference> ExternalReference { get; set; }
    /// <summary>
    /// Unlike the allocation sources, FinancialDate here wraps a non-nullable date, and OperatorId
    /// is optional rather than a plain int.
    /// </summary>
    public Optional<DateTimeOffset> FinancialDate { get; set; }
    public Optional<bool> IncludeInDbOverride { get; set; }
    public Optional<bool> IncludeInRevenueOverride { get; set; }
    public Optional<int> OperatorId { get; set; }
    public Optional<int> OriginalOperatorId { get; set; }
    public int ProductId { get; set; }
    public decimal Quantity { get; set; }
    public Optional<DateTimeOffset> RegistrationDate { get; set; }
    public Optional<decimal> SalesPriceVatRate { get; set; }
    public Optional<int> SourceOrganizationalUnitId { get; set; }
}
