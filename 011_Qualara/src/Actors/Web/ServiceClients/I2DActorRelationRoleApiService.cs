/*
 * Splits the actor-relation-role client contract into one partial interface per operation. Each
 * pairs a blocking method with an Async twin that wraps the same return type in a Task. Consumers
 * can depend on just the one operation they call. ActorRelationRoleApiServiceClient implements the
 * two aggregate interfaces, which gather all six pieces of each kind. Unlike the relation
 * contract, this contract has no remove operation.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients
{
	public partial interface ICreateActorRelationRole
	{
		Response<int> CreateActorRelationRole(CreateActorRelationRoleCommand command);
	}

	public partial interface IAsyncCreateActorRelationRole
	{
		Task<Response<int>> CreateActorRelationRoleAsync(CreateActorRelationRoleCommand command);
	}
	
	public partial interface IGetActorRelationRole
	{
		Response<GetResult<ActorRelationRole>> GetActorRelationRole(GetActorRelationRoleRequest request);
	}

	public partial interface IAsyncGetActorRelationRole
	{
		Task<Response<GetResult<ActorRelationRole>>> GetActorRelationRoleAsync(GetActorRelationRoleRequest request);
	}
	
	
	public partial interface IGetActorRelationRoleBySystemName
	{
		/// <summary>
		/// Looks a role up by its system name and returns the same GetResult wrapper as
		/// GetActorRelationRole.
		/// </summary>
		Response<GetResult<ActorRelationRole>> GetActorRelationRoleBySystemName(GetActorRelationRoleBySystemNameRequest request);
	}

	public partial interface IAsyncGetActorRelationRoleBySystemName
	{
		Task<Response<GetResult<ActorRelationRole>>> GetActorRelationRoleBySystemNameAsync(GetActorRelationRoleBySystemNameRequest request);
	}

	
	public partial interface IGetActorRelationRoles
	{
		/// <summary>
		/// Returns a ResponseList of int-keyed results instead of a Response; it is the only
		/// operation in this contract with that wrapper.
		/// </summary>
		ResponseList<KeyedResult<int,ActorRelationRole>> GetActorRelationRoles(GetActorRelationRolesRequest request);
	}

	public partial interface IAsyncGetActorRelationRoles
	{
		Task<ResponseList<KeyedResult<int,ActorRelationRole>>> GetActorRelationRolesAsync(GetActorRelationRolesRequest request);
	}
	
	
	public partial interface IIsSystemNameActorRelationRoleUnique
	{
		Response<bool> IsSystemNameActorRelationRoleUnique(IsSystemNameActorRelationRoleUniqueRequest request);
	}

	public partial interface IAsyncIsSystemNameActorRelationRoleUnique
	{
		Task<Response<bool>> IsSystemNameActorRelationRoleUniqueAsync(IsSystemNameActorRelationRoleUniqueRequest request);
	}
	
	
	public partial interface IUpdateActorRelationRole
	{
		/// <summary>
		/// Responds with Response&lt;Unit&gt;, which carries no data value, so an update gives the
		/// caller no payload back.
		/// </summary>
		Response<Unit> UpdateActorRelationRole(UpdateActorRelationRoleCommand command);
	}

	public partial interface IAsyncUpdateActorRelationRole
	{
		Task<Response<Unit>> UpdateActorRelationRoleAsync(UpdateActorRelationRoleCommand command);
	}
	
	/// <summary>
	/// Gathers the six async role operations. This is the type parameter that the role client
	/// passes to WebClient.
	/// </summary>
	public interface IActorRelationRoleApiServiceAsyncClient :
																					IAsyncCreateActorRelationRole,
	                                                              IAsyncGetActorRelationRole,
		                                                          IAsyncGetActorRelationRoleBySystemName,
		                                                          IAsyncGetActorRelationRoles,
		                                                          IAsyncIsSystemNameActorRelationRoleUnique,
		                                                          IAsyncUpdateActorRelationRole
	{
	}

	/// <summary>
	/// The matching blocking aggregate, with one method for each async member above.
	/// </summary>
	public interface IActorRelationRoleApiServiceClient :
	                                              ICreateActorRelationRole,
	                                              IGetActorRelationRole,
		                                          IGetActorRelationRoleBySystemName,
		                                          IGetActorRelationRoles,
		                                          IIsSystemNameActorRelationRoleUnique,
		                                          IUpdateActorRelationRole
	{
	}
}
