/*
 * Declares a one-operation contract for requeueing email queue items in a synchronous and a
 * Task-returning form. The async interface inherits the synchronous method, so implementers
 * provide both.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using System.Threading.Tasks;

namespace Qualara.Communication.Web.ServiceClients
{
    public interface IEmailQueueItemApiServiceClient
    {
        [MustUseReturnValue]
        Response<RequeueEmailQueueItemsResult> RequeueEmailQueueItems(RequeueEmailQueueItemsCommand command);
    }

    public interface IEmailQueueItemApiServiceAsyncClient : IEmailQueueItemApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<RequeueEmailQueueItemsResult>> RequeueEmailQueueItemsAsync(RequeueEmailQueueItemsCommand command);
    }
}
