/*
 * Async client contract for actor groups, extending IActorGroupApiServiceClient so implementations
 * provide both the blocking and the Task-returning forms of the same eight operations. Each member
 * takes the same argument type as its synchronous twin and wraps the twin's result type in a Task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Api.Response;

	public interface IActorGroupApiServiceAsyncClient : IActorGroupApiServiceClient
	{

        [MustUseReturnValue]
        Task<Response<GroupReference>> CreateActorGroupAsync(CreateActorGroupCommand command);

        #region DeleteActorGroupCommand

        [MustUseReturnValue]
        Task<Response<Unit>> DeleteActorGroupAsync(DeleteActorGroupCommand command);

        #endregion

        [MustUseReturnValue]
        Task<Response<GetResult<ActorGroup>>> GetActorGroupAsync(GetActorGroupRequest request);

        [MustUseReturnValue]
        Task<Response<IReadOnlyList<ActorGroupInfo>>> GetActorGroupInfosAsync(GetActorGroupInfosRequest request);

        [MustUseReturnValue]
        Task<Response<IReadOnlyList<ActorGroup>>> GetActorGroupsAsync(GetActorGroupsRequest request);

        #region GetActorGroupsByIdsRequest

        /// <summary>
        /// Fetching by ids returns a ResponseList of KeyedResult entries keyed by int, unlike the
        /// plain read-only list that GetActorGroupsAsync returns.
        /// </summary>
        [MustUseReturnValue]
        Task<ResponseList<KeyedResult<int, ActorGroup>>> GetActorGroupsByIdsAsync(GetActorGroupsByIdsRequest request);

        #endregion

        /// <summary>
        /// EntityDescriptor is written in full here because this file does not import
        /// Qualara.Core.Contract.Api.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<List<Qualara.Core.Contract.Api.EntityDescriptor>>> LookupActorGroupsAsync(LookupActorGroupsRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateActorGroupAsync(UpdateActorGroupCommand command);
    }
}
