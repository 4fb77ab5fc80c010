using Qualara.Core.Contract.Api.Requests;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Request for retrieving synchronization status information for a product.
/// </summary>
public class GetProductSyncInfoRequest : IRequest
{
    /// <summary>
    ///     Gets and sets the identifier of the product.
    /// </summary>
    public required int ProductId { get; set; }
}
