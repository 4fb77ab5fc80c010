/*
 * Awaitable counterpart of the refund agent client. Its single member wraps the same payload-free
 * Response<Unit> in a Task, and the interface inherits the blocking form.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface ISaleRefundAgentApiServiceAsyncClient : ISaleRefundAgentApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> AssignSaleRefundReceiptAsync(AssignSaleRefundReceiptCommand command);
}
