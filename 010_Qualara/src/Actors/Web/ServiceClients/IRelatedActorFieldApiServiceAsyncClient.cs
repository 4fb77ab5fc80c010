/*
 * Declares Task-returning create, get and update operations for related-actor fields. It extends
 * IRelatedActorFieldApiServiceClient, so an implementer must also supply the blocking versions
 * with the same parameter and payload types.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
    public interface IRelatedActorFieldApiServiceAsyncClient : IRelatedActorFieldApiServiceClient
    {

        /// <summary>
        /// Create returns an int payload, the getter wraps its RelatedActorField in GetResult, and
        /// the update returns Unit.
        /// </summary>
        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<int>> CreateRelatedActorFieldAsync(CreateRelatedActorFieldCommand command);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<GetResult<RelatedActorField>>> GetRelatedActorFieldAsync(GetRelatedActorFieldRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<Unit>> UpdateRelatedActorFieldAsync(UpdateRelatedActorFieldCommand command);

    }
}
