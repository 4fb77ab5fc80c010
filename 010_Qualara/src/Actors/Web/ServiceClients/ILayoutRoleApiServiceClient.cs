/*
 * Declares the blocking layout-role service contract: create, two single-item lookups, a list
 * query, reorder and update. Each returns a Response or ResponseList wrapper, and all six carry an
 * attribute whose text forbids ignoring the response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

#nullable enable

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// With the nullable context enabled here, reference-type parameters written without ? are
    /// non-nullable for callers' compile-time checks.
    /// </summary>
    public interface ILayoutRoleApiServiceClient
    {

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<int> CreateLayoutRole(CreateLayoutRoleCommand command);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<GetResult<LayoutRole>> GetLayoutRole(GetLayoutRoleRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<GetResult<LayoutRole>> GetLayoutRoleByRoleId(GetLayoutRoleByRoleIdRequest request);

        /// <summary>
        /// Each list item pairs an int key with a LayoutRole instead of returning bare roles.
        /// </summary>
        [MustUseReturnValue("Do nothing with response not allowed")]
        ResponseList<KeyedResult<int, LayoutRole>> GetLayoutRoles(GetLayoutRolesRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<Unit> OrderLayoutRoles(OrderLayoutRolesCommand command);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<Unit> UpdateLayoutRole(UpdateLayoutRoleCommand command);

    }
}
