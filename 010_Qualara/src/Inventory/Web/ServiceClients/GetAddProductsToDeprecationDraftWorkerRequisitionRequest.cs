/*
 * Request keyed only by a required requisition id, set through an object initializer.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetAddProductsToDeprecationDraftWorkerRequisitionRequest : IRequest
{
    public required int RequisitionId { get; set; }
}
