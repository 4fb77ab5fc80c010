/*
 * Synchronous client for communication workflow types with six calls covering create, delete,
 * single get, list, a system name uniqueness check and update.
 */
using System.Text.Json;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface ICommunicationWorkflowTypeApiServiceClient
    {
        [MustUseReturnValue]
        Response<int> CreateCommunicationWorkflowType(CreateCommunicationWorkflowTypeCommand command);

        /// <summary>
        /// Delete returns its own result type, spelled DeleteCommunicationWorklowTypeResult, rather
        /// than Unit.
        /// </summary>
        [MustUseReturnValue]
        Response<DeleteCommunicationWorklowTypeResult> DeleteCommunicationWorkflowType(DeleteCommunicationWorkflowTypeCommand command);

        [MustUseReturnValue]
        Response<GetResult<CommunicationWorkflowType>> GetCommunicationWorkflowType(GetCommunicationWorkflowTypeRequest request);

        /// <summary>
        /// The types list comes back as ResponseList rather than a Response wrapping a list.
        /// </summary>
        [MustUseReturnValue]
        ResponseList<CommunicationWorkflowType> GetCommunicationWorkflowTypes(GetCommunicationWorkflowTypesRequest request);

        /// <summary>
        /// The uniqueness check returns a bool inside Response.
        /// </summary>
        [MustUseReturnValue]
        Response<bool> IsCommunicationWorkflowTypeSystemNameUnique(IsCommunicationWorkflowTypeSystemNameUniqueRequest request);

        [MustUseReturnValue]
        Response<Unit> UpdateCommunicationWorkflowType(UpdateCommunicationWorkflowTypeCommand command);
    }
}
