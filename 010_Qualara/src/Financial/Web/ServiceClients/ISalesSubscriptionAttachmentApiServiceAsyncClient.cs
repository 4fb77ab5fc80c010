/*
 * Extends the blocking attachment client with Task-based versions of the same three sales
 * subscription attachment calls, create, delete and list, each taking the same request or command
 * type as its synchronous form.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface ISalesSubscriptionAttachmentApiServiceAsyncClient : ISalesSubscriptionAttachmentApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<CreateResult>> CreateSalesSubscriptionAttachmentAsync(CreateSalesSubscriptionAttachmentCommand command);
        /// <summary>
        /// Deletion resolves to a DeleteResultCode rather than Unit.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<DeleteResultCode>> DeleteSalesSubscriptionAttachmentAsync(DeleteSalesSubscriptionAttachmentCommand command);
        [MustUseReturnValue]
        Task<Response<GetListResult<SalesSubscriptionAttachment>>> GetSalesSubscriptionAttachmentsAsync(GetSalesSubscriptionAttachmentsRequest request);
    }
}
