namespace Qualara.Inventory.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// A request model for paginated, filtered, and sorted retrieval of inventory product reference information
/// </summary>
public class GetProductReferenceInfoPageRequest : IRequest, IGetEntryPageRequestBase
{
    /// <summary>
    /// Gets or sets the maximum number of product reference information records to be retrieved per page in the request
    /// </summary>
    public required int Count { get; set; }

    /// <summary>
    /// Optional boolean that determines whether the total overall count of all matching entries should be included
    /// </summary>
    public bool? IncludeOverallEntryCount { get; set; }

    /// <summary>
    /// Optional collection of product reference kinds used to filter results
    /// </summary>
    public Optional<IList<ProductReferenceKind>> Kinds { get; set; }

    /// <summary>
    /// Gets or sets the required offset value used for result paging (number of items to skip from the beginning of the result set)
    /// </summary>
    public required int Offset { get; set; }

    /// <summary>
    /// Optional collection of product identifier values to filter product reference information results by specific product IDs in the inventory system
    /// </summary>
    public Optional<IList<int>> ProductIds { get; set; }

    /// <summary>
    /// Optional string pattern used to filter results by the display name of the referenced product
    /// </summary>
    public Optional<string> ReferencedProductDisplayNamePattern { get; set; }

    /// <summary>
    /// Gets or sets the optional identifier pattern used to filter results by the identifier of the referenced product.
    /// </summary>
    public Optional<string> ReferencedProductIdentifierPattern { get; set; }

    /// <summary>
    /// Gets or sets the collection of sorting criteria that define how the paginated product reference information results should be ordered
    /// </summary>
    public IList<ProductReferenceInfoSortInfo> SortInfo { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="GetProductReferenceInfoPageRequest"/> class with an empty collection of sort criteria
    /// </summary>
    public GetProductReferenceInfoPageRequest()
    {
        // This starts SortInfo as an empty list so that it is never null on a freshly built
        // request, unlike the Optional filters. Callers can append sort criteria directly. Leaving
        // it empty means no ordering is requested.
        this.SortInfo = new List<ProductReferenceInfoSortInfo>();
    }
}
