/*
 * Declares the blocking role service contract. It has eight operations covering creation, lookup
 * by request, system name or edit model, listing, uniqueness checking, descriptor lookup and
 * update. Each one is marked with an attribute whose text forbids ignoring the response.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

#nullable enable

namespace Qualara.Actors.Web.ServiceClients
{
    public interface IRoleApiServiceClient
    {

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<int> CreateRole(CreateRoleCommand command);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<GetResult<Role>> GetRole(GetRoleRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<GetResult<Role>> GetRoleBySystemName(GetRoleBySystemNameRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<GetResult<RoleEditModel>> GetRoleEditModel(GetRoleEditModelRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<IList<Role>> GetRoles(GetRolesRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<bool> IsRoleSystemNameUnique(IsRoleSystemNameUniqueRequest request);

        /// <summary>
        /// LookupRoles returns List&lt;EntityDescriptor&gt;, not Role items, while GetRoles returns
        /// IList&lt;Role&gt;.
        /// </summary>
        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<List<EntityDescriptor>> LookupRoles(LookupRolesRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<Unit> UpdateRole(UpdateRoleCommand command);

    }
}
