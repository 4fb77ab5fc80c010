/*
 * Declares Task-based operations for role grid layouts: create and update a grid column, and fetch
 * a RoleGridLayout by role id. Extending IRoleGridLayoutApiServiceClient obliges implementers to
 * supply the blocking forms too.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
    public interface IRoleGridLayoutApiServiceAsyncClient : IRoleGridLayoutApiServiceClient
    {

        /// <summary>
        /// Both column commands return Unit, so only the Response wrapper carries their outcome.
        /// </summary>
        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<Unit>> CreateActorGridColumnAsync(CreateActorGridColumnCommand command);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<GetResult<RoleGridLayout>>> GetRoleGridLayoutByRoleIdAsync(GetRoleGridLayoutByRoleIdRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<Unit>> UpdateActorGridColumnAsync(UpdateActorGridColumnCommand command);

    }
}
