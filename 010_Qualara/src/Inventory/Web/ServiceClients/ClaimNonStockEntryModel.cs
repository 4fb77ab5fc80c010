/*
 * Model for a non-stock entry that mixes plain members with Optional members a caller may leave
 * unset. Quantity and DiscountPerUnit are plain decimals that default to zero. CostPrice and
 * SalesPrice are decimal? and default to null.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ClaimNonStockEntryModel
{
    public decimal? CostPrice { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> Description { get; set; }
    public decimal DiscountPerUnit { get; set; }
    public Qualara.Core.Contract.Api.Optional<ExternalStockEntryReference> ExternalReference { get; set; }
    public Qualara.Core.Contract.Api.Optional<System.DateTimeOffset> FinancialDate { get; set; }
    public Qualara.Core.Contract.Api.Optional<bool> IncludeInDbOverride { get; set; }
    public Qualara.Core.Contract.Api.Optional<bool> IncludeInRevenueOverride { get; set; }
    public Qualara.Core.Contract.Api.Optional<int> OperatorId { get; set; }
    public Qualara.Core.Contract.Api.Optional<int> OriginalOperatorId { get; set; }
    public decimal Quantity { get; set; }
    public Qualara.Core.Contract.Api.Optional<System.DateTimeOffset> RegistrationDate { get; set; }
    public decimal? SalesPrice { get; set; }
    public Qualara.Core.Contract.Api.Optional<decimal> SalesPriceVatRate { get; set; }
    public Qualara.Core.Contract.Api.Optional<int> SourceOrganizationalUnitId { get; set; }
    /// <summary>
    /// StockItem has neither the required modifier nor an initializer, so it keeps its default
    /// value until it is assigned.
    /// </summary>
    public StockItem StockItem { get; set; }
}
