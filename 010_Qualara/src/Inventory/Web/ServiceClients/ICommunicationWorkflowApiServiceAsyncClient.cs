/*
 * Asynchronous client for communication workflows that extends the synchronous interface, so both
 * forms exist for each call. Create carries an int payload, and update carries Unit.
 */
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface ICommunicationWorkflowApiServiceAsyncClient : ICommunicationWorkflowApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<int>> CreateCommunicationWorkflowAsync(CreateCommunicationWorkflowCommand command);

        /// <summary>
        /// A single workflow comes back in GetResult; the page call has its own result type.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<CommunicationWorkflow>>> GetCommunicationWorkflowAsync(GetCommunicationWorkflowRequest request);

        [MustUseReturnValue]
        Task<Response<CommunicationWorkflowPageResult>> GetCommunicationWorkflowsPageAsync(GetCommunicationWorkflowsPageRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateCommunicationWorkflowAsync(UpdateCommunicationWorkflowCommand command);
    }
}
