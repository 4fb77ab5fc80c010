/*
 * Async counterpart of the actor relation role client. It inherits every synchronous method, so an
 * implementer supplies both forms. Each method here takes the same request type as its synchronous
 * twin and wraps the same result in a Task.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorRelationRoleApiServiceAsyncClient : IActorRelationRoleApiServiceClient
{
	[MustUseReturnValue]
	Task<Response<int>> CreateActorRelationRoleAsync(CreateActorRelationRoleCommand command);

	[MustUseReturnValue]
	Task<Response<GetResult<ActorRelationRole>>> GetActorRelationRoleAsync(GetActorRelationRoleRequest request);

	[MustUseReturnValue]
	Task<Response<GetResult<ActorRelationRole>>> GetActorRelationRoleBySystemNameAsync(GetActorRelationRoleBySystemNameRequest request);

	/// <summary>
	/// Returns a ResponseList of entries keyed by int rather than a Response, just as
	/// GetActorRelationRoles does.
	/// </summary>
	[MustUseReturnValue]
	Task<ResponseList<KeyedResult<int, ActorRelationRole>>> GetActorRelationRolesAsync(GetActorRelationRolesRequest request);

	[MustUseReturnValue]
	Task<Response<bool>> IsSystemNameActorRelationRoleUniqueAsync(IsSystemNameActorRelationRoleUniqueRequest request);

	[MustUseReturnValue]
	Task<Response<Unit>> UpdateActorRelationRoleAsync(UpdateActorRelationRoleCommand command);
}
