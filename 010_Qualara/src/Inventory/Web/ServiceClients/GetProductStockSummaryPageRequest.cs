namespace Qualara.Inventory.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Request model to get page of ProductsStockSummary entities using specific identifiers or user defined query filters
/// </summary>
public class GetProductStockSummaryPageRequest : IRequest, IGetEntryPageRequestBase
{
    /// <summary>
    /// Added count filter
    /// </summary>
    public Optional<DecimalRangeFilter> AddedCount { get; set; }

    /// <summary>
    /// Available count filter
    /// </summary>
    public Optional<DecimalRangeFilter> AvailableCount { get; set; }

    /// <summary>
    /// Max entries count to get from page
    /// </summary>
    public required int Count { get; set; }

    /// <summary>
    /// GroupByProductInstances flag, determines whether result should be grouped by product instances
    /// </summary>
    public Optional<bool> GroupByProductInstances { get; set; }

    /// <summary>
    /// Get overall entries count
    /// </summary>
    public bool? IncludeOverallEntryCount { get; set; }

    /// <summary>
    /// Entries offset
    /// </summary>
    public required int Offset { get; set; }

    /// <summary>
    /// OrganizationalUnitIds filter
    /// </summary>
    public Optional<IList<int>> OrganizationalUnitIds { get; set; }

    /// <summary>
    /// ProductId filter
    /// </summary>
    public required int ProductId { get; set; }

    /// <summary>
    /// ProductInstanceIdentifier filter, reference to product instance
    /// </summary>
    public Optional<string> ProductInstanceIdentifierPattern { get; set; }

    /// <summary>
    /// ProductInstanceSerialNumber filter, reference to product instance
    /// </summary>
    public Optional<string> ProductInstanceSerialNumberPattern { get; set; }

    /// <summary>
    /// Object to specify which property groups should be loaded in the response output
    /// </summary>
    public Optional<ProductStockSummaryProperties> PropertiesToLoad { get; set; }

    /// <summary>
    /// Reserved count filter
    /// </summary>
    public Optional<DecimalRangeFilter> ReservedCount { get; set; }

    /// <summary>
    /// Stock count filter
    /// </summary>
    public Optional<DecimalRangeFilter> StockCount { get; set; }

    /// <summary>
    /// Subtracted count filter
    /// </summary>
    public Optional<DecimalRangeFilter> SubtractedCount { get; set; }
}
