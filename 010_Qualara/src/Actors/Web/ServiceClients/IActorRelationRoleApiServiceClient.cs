/*
 * Synchronous contract for actor relation roles. Create returns an int. Reads by request or by
 * system name return a GetResult, the list read returns int-keyed results, and update returns
 * Unit.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorRelationRoleApiServiceClient
{
	[MustUseReturnValue]
	Response<int> CreateActorRelationRole(CreateActorRelationRoleCommand command);

	[MustUseReturnValue]
	Response<GetResult<ActorRelationRole>> GetActorRelationRole(GetActorRelationRoleRequest request);

	[MustUseReturnValue]
	Response<GetResult<ActorRelationRole>> GetActorRelationRoleBySystemName(GetActorRelationRoleBySystemNameRequest request);

	[MustUseReturnValue]
	ResponseList<KeyedResult<int, ActorRelationRole>> GetActorRelationRoles(GetActorRelationRolesRequest request);

	/// <summary>
	/// Returns a bool for a system name, which a caller can query before creating or updating a
	/// role.
	/// </summary>
	[MustUseReturnValue]
	Response<bool> IsSystemNameActorRelationRoleUnique(IsSystemNameActorRelationRoleUniqueRequest request);

	[MustUseReturnValue]
	Response<Unit> UpdateActorRelationRole(UpdateActorRelationRoleCommand command);
}
