/*
 * Asynchronous client for communication workflow types that extends the synchronous interface, so
 * both forms are provided. Create returns an int payload, delete its own
 * DeleteCommunicationWorklowTypeResult, and update Unit.
 */
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface ICommunicationWorkflowTypeApiServiceAsyncClient : ICommunicationWorkflowTypeApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<int>> CreateCommunicationWorkflowTypeAsync(CreateCommunicationWorkflowTypeCommand command);

        [MustUseReturnValue]
        Task<Response<DeleteCommunicationWorklowTypeResult>> DeleteCommunicationWorkflowTypeAsync(DeleteCommunicationWorkflowTypeCommand command);

        [MustUseReturnValue]
        Task<Response<GetResult<CommunicationWorkflowType>>> GetCommunicationWorkflowTypeAsync(GetCommunicationWorkflowTypeRequest request);

        /// <summary>
        /// The list call is the only one returning ResponseList instead of Response.
        /// </summary>
        [MustUseReturnValue]
        Task<ResponseList<CommunicationWorkflowType>> GetCommunicationWorkflowTypesAsync(GetCommunicationWorkflowTypesRequest request);

        /// <summary>
        /// The system name check carries a bool payload.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<bool>> IsCommunicationWorkflowTypeSystemNameUniqueAsync(IsCommunicationWorkflowTypeSystemNameUniqueRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateCommunicationWorkflowTypeAsync(UpdateCommunicationWorkflowTypeCommand command);
    }
}
