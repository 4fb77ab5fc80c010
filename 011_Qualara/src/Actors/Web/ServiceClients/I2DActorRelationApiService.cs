/*
 * Declares the actor-relation client contract as one small partial interface per operation, each
 * holding a single method. Each operation comes in a blocking variant and an Async variant that
 * returns a Task of the same response type. The two aggregate interfaces at the end combine the
 * blocking pieces and the async pieces respectively, and ActorRelationApiServiceClient implements
 * both. Because each piece is partial, other declarations of the same name in this namespace can
 * add members to it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients
{
	public partial interface ICreateActorRelation
	{
		Response<int> CreateActorRelation(CreateActorRelationCommand command);
	}

	public partial interface IAsyncCreateActorRelation
	{
		Task<Response<int>> CreateActorRelationAsync(CreateActorRelationCommand command);
	}

	public partial interface ICreateActorRelations
	{
		/// <summary>
		/// Takes a single command covering many relations and responds with a list of ints, unlike
		/// CreateActorRelation, which responds with one int.
		/// </summary>
		Response<List<int>> CreateActorRelations(CreateActorRelationsCommand command);
	}

	public partial interface IAsyncCreateActorRelations
	{
		Task<Response<List<int>>> CreateActorRelationsAsync(CreateActorRelationsCommand command);
	}

	public partial interface IGetActorRelation
	{
		Response<GetResult<ActorRelation>> GetActorRelation(GetActorRelationRequest request);
	}

	public partial interface IAsyncGetActorRelation
	{
		Task<Response<GetResult<ActorRelation>>> GetActorRelationAsync(GetActorRelationRequest request);
	}
	
	public partial interface IGetActorRelationsByTypes
	{
		/// <summary>
		/// Returns a read-only list wrapped in the response, so callers cannot add items to or
		/// remove items from the result through this type.
		/// </summary>
		Response<IReadOnlyList<ActorRelation>> GetActorRelationsByTypes(GetActorRelationsByTypesRequest request);
	}

	public partial interface IAsyncGetActorRelationsByTypes
	{
		Task<Response<IReadOnlyList<ActorRelation>>> GetActorRelationsByTypesAsync(GetActorRelationsByTypesRequest request);
	}

	public partial interface IIsActorRelationUnique
	{
		Response<bool> IsActorRelationUnique(IsActorRelationUniqueRequest request);
	}

	public partial interface IAsyncIsActorRelationUnique
	{
		Task<Response<bool>> IsActorRelationUniqueAsync(IsActorRelationUniqueRequest request);
	}

	public partial interface IRemoveActorRelation
	{
		Response<Unit> RemoveActorRelation(RemoveActorRelationCommand command);
	}

	public partial interface IAsyncRemoveActorRelation
	{
		Task<Response<Unit>> RemoveActorRelationAsync(RemoveActorRelationCommand command);
	}

	public partial interface IUpdateActorRelation
	{
		Response<Unit> UpdateActorRelation(UpdateActorRelationCommand command);
	}

	public partial interface IAsyncUpdateActorRelation
	{
		Task<Response<Unit>> UpdateActorRelationAsync(UpdateActorRelationCommand command);
	}

	/// <summary>
	/// Collects the seven async operations. The client's base WebClient is closed over this type,
	/// and the client's Service property returns an instance of it.
	/// </summary>
	public interface IActorRelationApiServiceAsyncClient :
	                                                    IAsyncCreateActorRelation,
	                                                    IAsyncCreateActorRelations,
	                                                    IAsyncGetActorRelation,
	                                                    IAsyncGetActorRelationsByTypes,
	                                                    IAsyncIsActorRelationUnique,
	                                                    IAsyncRemoveActorRelation,
	                                                    IAsyncUpdateActorRelation
	{
	}

	/// <summary>
	/// Blocking counterpart with the same seven operations, each returning the bare response
	/// instead of a Task.
	/// </summary>
	public interface IActorRelationApiServiceClient :
	                                              ICreateActorRelation,
	                                              ICreateActorRelations,
	                                              IGetActorRelation,
	                                              IGetActorRelationsByTypes,
	                                              IIsActorRelationUnique,
	                                              IRemoveActorRelation,
	                                              IUpdateActorRelation
	{
	}
}
