namespace Qualara.Inventory.Web.ServiceClients;

using Qualara.Core.Contract.Api.Response.Result;

/// <summary>
/// Result from paged product availability request
/// </summary>
public class GetProductsAvailabilityPageResult : IPageResult<GetProductAvalabilityResultItem>
{
    /// <summary>
    /// List of products with identifiers and availability info
    /// </summary>
    public IList<GetProductAvalabilityResultItem> Entries { get; set; }

    /// <summary>
    /// Overall entries count, which is nullable meaning that it is not always loaded from database, if we dont need it then its null
    /// </summary>
    public int? OverallEntryCount { get; set; }

    /// <summary>
    /// Ctor
    /// </summary>
    public GetProductsAvailabilityPageResult()
    {
        // Entries starts empty rather than null, so a page with no matching products can still be
        // enumerated safely.
        this.Entries = new List<GetProductAvalabilityResultItem>();
    }
}
