/*
 * Async contract for actor relations, extending IActorRelationApiServiceClient so implementations
 * also supply its members. It creates one relation or several, returning an int or a List of ints.
 * It also reads a relation, checks uniqueness as a bool, removes, updates, and lists relations by
 * types.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
    using System.Collections.Generic;
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;

	public interface IActorRelationApiServiceAsyncClient : IActorRelationApiServiceClient
	{
        [MustUseReturnValue]
        Task<Response<int>> CreateActorRelationAsync(CreateActorRelationCommand command);

        /// <summary>
        /// The batch create returns a List&lt;int&gt;, the plural counterpart of the single int
        /// from CreateActorRelationAsync.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<List<int>>> CreateActorRelationsAsync(CreateActorRelationsCommand command);

        [MustUseReturnValue]
        Task<Response<GetResult<ActorRelation>>> GetActorRelationAsync(GetActorRelationRequest request);

        [MustUseReturnValue]
        Task<Response<bool>> IsActorRelationUniqueAsync(IsActorRelationUniqueRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> RemoveActorRelationAsync(RemoveActorRelationCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateActorRelationAsync(UpdateActorRelationCommand command);

        [MustUseReturnValue]
        Task<Response<IReadOnlyList<ActorRelation>>> GetActorRelationsByTypesAsync(GetActorRelationsByTypesRequest request);
    }
}
