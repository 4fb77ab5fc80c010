/*
 * Synchronous contract for reading and changing actor relations. Each method takes one command or
 * request object and returns its result inside a Response, with Unit standing for calls that
 * return no payload.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorRelationApiServiceClient
{
	[MustUseReturnValue]
	Response<int> CreateActorRelation(CreateActorRelationCommand command);

	/// <summary>
	/// Takes one command for several relations and returns a List&lt;int&gt;, where
	/// CreateActorRelation returns a single int.
	/// </summary>
	[MustUseReturnValue]
	Response<List<int>> CreateActorRelations(CreateActorRelationsCommand command);

	[MustUseReturnValue]
	Response<GetResult<ActorRelation>> GetActorRelation(GetActorRelationRequest request);

	[MustUseReturnValue]
	Response<IReadOnlyList<ActorRelation>> GetActorRelationsByTypes(GetActorRelationsByTypesRequest request);

	[MustUseReturnValue]
	Response<bool> IsActorRelationUnique(IsActorRelationUniqueRequest request);

	[MustUseReturnValue]
	Response<Unit> RemoveActorRelation(RemoveActorRelationCommand command);

	[MustUseReturnValue]
	Response<Unit> UpdateActorRelation(UpdateActorRelationCommand command);
}
