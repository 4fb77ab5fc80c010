/*
 * Declares Task-based read-only queries for RoleInfo. It covers fetching all, one by request, one
 * by system name, several by ids, several by system names, and roles related to a role. Extending
 * IRoleInfoApiServiceClient means implementers must also supply the blocking versions.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
    public interface IRoleInfoApiServiceAsyncClient : IRoleInfoApiServiceClient
    {

        /// <summary>
        /// Multi-item queries return ResponseList directly, while single lookups return Response
        /// wrapping GetResult.
        /// </summary>
        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<ResponseList<RoleInfo>> GetAllRoleInfosAsync(GetAllRoleInfosRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<GetResult<RoleInfo>>> GetRoleInfoAsync(GetRoleInfoRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<GetResult<RoleInfo>>> GetRoleInfoBySystemNameAsync(GetRoleInfoBySystemNameRequest request);

        /// <summary>
        /// Only the by-ids query wraps items as KeyedResult with an int key; the by-system-names
        /// query returns bare RoleInfo items.
        /// </summary>
        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<ResponseList<KeyedResult<int, RoleInfo>>> GetRoleInfosByIdsAsync(GetRoleInfosByIdsRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<ResponseList<RoleInfo>> GetRoleInfosBySystemNamesAsync(GetRoleInfosBySystemNamesRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<ResponseList<RoleInfo>> GetRolesRelatedToRoleAsync(GetRolesRelatedToRoleRequest request);

    }
}
