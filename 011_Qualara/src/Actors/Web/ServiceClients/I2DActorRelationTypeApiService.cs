/*
 * Defines the actor-relation-type client contract as single-method partial interfaces. Each
 * operation has a blocking form and an Async form that returns a Task of the same response.
 * ActorRelationTypeApiServiceClient implements both the async aggregate and the blocking aggregate
 * built from these pieces. The uniqueness pair here is named IsSystemNameRelationTypeUnique,
 * without the Actor prefix that its role counterpart carries.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients
{
	
	public partial interface ICreateActorRelationType
	{
		Response<int> CreateActorRelationType(CreateActorRelationTypeCommand command);
	}

	public partial interface IAsyncCreateActorRelationType
	{
		Task<Response<int>> CreateActorRelationTypeAsync(CreateActorRelationTypeCommand command);
	}
	
	public partial interface IGetActorRelationType
	{
		/// <summary>
		/// Returns the type inside a GetResult wrapper, the same wrapper that the by-system-name
		/// lookup below uses.
		/// </summary>
		Response<GetResult<ActorRelationType>> GetActorRelationType(GetActorRelationTypeRequest request);
	}

	public partial interface IAsyncGetActorRelationType
	{
		Task<Response<GetResult<ActorRelationType>>> GetActorRelationTypeAsync(GetActorRelationTypeRequest request);
	}
	
	
	public partial interface IGetActorRelationTypeBySystemName
	{
		Response<GetResult<ActorRelationType>> GetActorRelationTypeBySystemName(GetActorRelationTypeBySystemNameRequest request);
	}

	public partial interface IAsyncGetActorRelationTypeBySystemName
	{
		Task<Response<GetResult<ActorRelationType>>> GetActorRelationTypeBySystemNameAsync(GetActorRelationTypeBySystemNameRequest request);
	}

	
	public partial interface IGetActorRelationTypes
	{
		/// <summary>
		/// Listing returns a ResponseList of KeyedResult entries keyed by int, not a Response,
		/// matching the list operation in the role contract.
		/// </summary>
		ResponseList<KeyedResult<int,ActorRelationType>> GetActorRelationTypes(GetActorRelationTypesRequest request);
	}

	public partial interface IAsyncGetActorRelationTypes
	{
		Task<ResponseList<KeyedResult<int,ActorRelationType>>> GetActorRelationTypesAsync(GetActorRelationTypesRequest request);
	}
	
	
	public partial interface IIsSystemNameRelationTypeUnique
	{
		Response<bool> IsSystemNameRelationTypeUnique(IsSystemNameRelationTypeUniqueRequest request);
	}

	public partial interface IAsyncIsSystemNameRelationTypeUnique
	{
		Task<Response<bool>> IsSystemNameRelationTypeUniqueAsync(IsSystemNameRelationTypeUniqueRequest request);
	}
	
	
	public partial interface IUpdateActorRelationType
	{
		/// <summary>
		/// Responds with Response&lt;Unit&gt;, which carries no data value, so the caller gets no
		/// payload back from an update.
		/// </summary>
		Response<Unit> UpdateActorRelationType(UpdateActorRelationTypeCommand command);
	}

	public partial interface IAsyncUpdateActorRelationType
	{
		Task<Response<Unit>> UpdateActorRelationTypeAsync(UpdateActorRelationTypeCommand command);
	}
	
	/// <summary>
	/// Async aggregate of six operations. It is the type argument of the relation-type client's
	/// WebClient base.
	/// </summary>
	public interface IActorRelationTypeApiServiceAsyncClient :
	                                                          IAsyncCreateActorRelationType,
	                                                          IAsyncGetActorRelationType,
		                                                      IAsyncGetActorRelationTypeBySystemName,
		                                                      IAsyncGetActorRelationTypes,
		                                                      IAsyncIsSystemNameRelationTypeUnique,
		                                                      IAsyncUpdateActorRelationType
	{
	}

	/// <summary>
	/// Blocking aggregate whose six members mirror the async ones one for one.
	/// </summary>
	public interface IActorRelationTypeApiServiceClient :
	                                                    ICreateActorRelationType,
	                                                    IGetActorRelationType,
		                                                IGetActorRelationTypeBySystemName,
		                                                IGetActorRelationTypes,
		                                                IIsSystemNameRelationTypeUnique,
		                                                IUpdateActorRelationType
	{
	}
}
