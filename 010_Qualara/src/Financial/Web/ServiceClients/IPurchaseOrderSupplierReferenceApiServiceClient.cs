/*
 * Declares the synchronous lookup of purchase orders by supplier reference, returning a
 * list-shaped result inside a Response wrapper.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IPurchaseOrderSupplierReferenceApiServiceClient
{
    [MustUseReturnValue]
    Response<GetListResult<PurchaseOrder>> GetPurchaseOrdersBySupplierReference(
        GetPurchaseOrdersBySupplierReferenceRequest request);
}
