/*
 * Async counterpart of the actor relation type client. It extends the synchronous interface, so
 * implementers provide both forms. Each async method takes the same request type as its
 * synchronous twin and returns that method's result wrapped in a Task.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorRelationTypeApiServiceAsyncClient : IActorRelationTypeApiServiceClient
{
	[MustUseReturnValue]
	Task<Response<int>> CreateActorRelationTypeAsync(CreateActorRelationTypeCommand command);

	[MustUseReturnValue]
	Task<Response<GetResult<ActorRelationType>>> GetActorRelationTypeAsync(GetActorRelationTypeRequest request);

	[MustUseReturnValue]
	Task<Response<GetResult<ActorRelationType>>> GetActorRelationTypeBySystemNameAsync(GetActorRelationTypeBySystemNameRequest request);

	/// <summary>
	/// Returns a ResponseList of KeyedResult entries keyed by int, not a plain Response.
	/// </summary>
	[MustUseReturnValue]
	Task<ResponseList<KeyedResult<int, ActorRelationType>>> GetActorRelationTypesAsync(GetActorRelationTypesRequest request);

	[MustUseReturnValue]
	Task<Response<bool>> IsSystemNameRelationTypeUniqueAsync(IsSystemNameRelationTypeUniqueRequest request);

	[MustUseReturnValue]
	Task<Response<Unit>> UpdateActorRelationTypeAsync(UpdateActorRelationTypeCommand command);
}
