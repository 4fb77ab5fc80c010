/*
 * Declares blocking read-only RoleInfo queries. Four return ResponseList and two return
 * Response<GetResult<RoleInfo>>, all marked so the response must not be ignored.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

#nullable enable

namespace Qualara.Actors.Web.ServiceClients
{
    public interface IRoleInfoApiServiceClient
    {

        [MustUseReturnValue("Do nothing with response not allowed")]
        ResponseList<RoleInfo> GetAllRoleInfos(GetAllRoleInfosRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<GetResult<RoleInfo>> GetRoleInfo(GetRoleInfoRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<GetResult<RoleInfo>> GetRoleInfoBySystemName(GetRoleInfoBySystemNameRequest request);

        /// <summary>
        /// Each item pairs an int key with its RoleInfo, unlike GetRoleInfosBySystemNames, which
        /// returns unkeyed items.
        /// </summary>
        [MustUseReturnValue("Do nothing with response not allowed")]
        ResponseList<KeyedResult<int, RoleInfo>> GetRoleInfosByIds(GetRoleInfosByIdsRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        ResponseList<RoleInfo> GetRoleInfosBySystemNames(GetRoleInfosBySystemNamesRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        ResponseList<RoleInfo> GetRolesRelatedToRole(GetRolesRelatedToRoleRequest request);

    }
}
