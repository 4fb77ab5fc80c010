namespace Qualara.Inventory.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Represents a request to retrieve the product availability summary
/// </summary>
public class GetProductsAvailabilitySummaryRequest : IRequest
{
    /// <summary>
    /// Optional filter that determines which product availability records should be included in the result
    /// </summary>
    public Optional<GetProductAvailabilityPageRequestFilter> Filter { get; set; }

    /// <summary>
    /// Required numeric identifier of the product to retrieve the availability summary for
    /// </summary>
    public required int ProductId { get; set; }
}
