using Qualara.Core.Contract.Api.Requests;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Request for retrieving the Shopify order payload of an import requisition.
/// </summary>
public class GetShopifyOrderImportRequisitionPayloadRequest : IRequest
{
    /// <summary>
    ///     Gets and sets the identifier of the import requisition.
    /// </summary>
    public required int RequisitionId { get; set; }
}
