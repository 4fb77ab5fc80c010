/*
 * Synchronous client for communication workflows with four calls. Create and update take commands,
 * and get and page take requests.
 */
using System.Text.Json;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface ICommunicationWorkflowApiServiceClient
    {
        /// <summary>
        /// Create is the only call with an int payload; update returns Unit.
        /// </summary>
        [MustUseReturnValue]
        Response<int> CreateCommunicationWorkflow(CreateCommunicationWorkflowCommand command);

        [MustUseReturnValue]
        Response<GetResult<CommunicationWorkflow>> GetCommunicationWorkflow(GetCommunicationWorkflowRequest request);

        [MustUseReturnValue]
        Response<CommunicationWorkflowPageResult> GetCommunicationWorkflowsPage(GetCommunicationWorkflowsPageRequest request);

        [MustUseReturnValue]
        Response<Unit> UpdateCommunicationWorkflow(UpdateCommunicationWorkflowCommand command);
    }
}
