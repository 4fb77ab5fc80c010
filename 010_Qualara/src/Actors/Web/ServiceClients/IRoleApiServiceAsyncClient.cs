/*
 * Declares the Task-based role service contract, with create, three single-role lookups, a list, a
 * system-name uniqueness check, a lookup returning entity descriptors, and an update. It extends
 * IRoleApiServiceClient, so each implementer must supply all eight blocking methods too. Each
 * async method keeps its blocking twin's parameter and payload types.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
    public interface IRoleApiServiceAsyncClient : IRoleApiServiceClient
    {

        /// <summary>
        /// Create returns an int payload, whereas UpdateRoleAsync returns Unit.
        /// </summary>
        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<int>> CreateRoleAsync(CreateRoleCommand command);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<GetResult<Role>>> GetRoleAsync(GetRoleRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<GetResult<Role>>> GetRoleBySystemNameAsync(GetRoleBySystemNameRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<GetResult<RoleEditModel>>> GetRoleEditModelAsync(GetRoleEditModelRequest request);

        /// <summary>
        /// GetRolesAsync exposes its roles as IList&lt;Role&gt;, whereas LookupRolesAsync returns a
        /// concrete List of EntityDescriptor from Qualara.Core.Contract.Api.
        /// </summary>
        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<IList<Role>>> GetRolesAsync(GetRolesRequest request);

        /// <summary>
        /// The uniqueness result is a bool payload inside Response.
        /// </summary>
        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<bool>> IsRoleSystemNameUniqueAsync(IsRoleSystemNameUniqueRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<List<EntityDescriptor>>> LookupRolesAsync(LookupRolesRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<Unit>> UpdateRoleAsync(UpdateRoleCommand command);

    }
}
