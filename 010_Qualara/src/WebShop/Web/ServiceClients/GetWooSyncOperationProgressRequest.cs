using Qualara.Core.Contract.Api.Requests;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Request for retrieving the progress of a WooCommerce sync operation.
/// </summary>
public class GetWooSyncOperationProgressRequest : IRequest
{
    /// <summary>
    ///     Gets and sets the sync operation identifier.
    /// </summary>
    public required int SyncOperationId { get; set; }
}
