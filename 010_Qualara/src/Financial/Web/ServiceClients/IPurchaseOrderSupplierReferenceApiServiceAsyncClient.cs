/*
 * Adds an awaitable form of the supplier-reference lookup. Because it extends the synchronous
 * interface, any implementer must provide both forms, with the same request and response types.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IPurchaseOrderSupplierReferenceApiServiceAsyncClient : IPurchaseOrderSupplierReferenceApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<GetListResult<PurchaseOrder>>> GetPurchaseOrdersBySupplierReferenceAsync(
        GetPurchaseOrdersBySupplierReferenceRequest request);
}
