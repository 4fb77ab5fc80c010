/*
 * Declares blocking grid-layout operations: two column commands returning Unit and one lookup
 * returning a RoleGridLayout in GetResult, each marked so the response must not be ignored.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

#nullable enable

namespace Qualara.Actors.Web.ServiceClients
{
    public interface IRoleGridLayoutApiServiceClient
    {

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<Unit> CreateActorGridColumn(CreateActorGridColumnCommand command);

        /// <summary>
        /// The lookup is the only member with a data payload.
        /// </summary>
        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<GetResult<RoleGridLayout>> GetRoleGridLayoutByRoleId(GetRoleGridLayoutByRoleIdRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<Unit> UpdateActorGridColumn(UpdateActorGridColumnCommand command);

    }
}
