/*
 * Declares blocking create, get and update operations for related-actor fields, each wrapped in a
 * Response and marked so the response must not be ignored.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

#nullable enable

namespace Qualara.Actors.Web.ServiceClients
{
    public interface IRelatedActorFieldApiServiceClient
    {

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<int> CreateRelatedActorField(CreateRelatedActorFieldCommand command);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<GetResult<RelatedActorField>> GetRelatedActorField(GetRelatedActorFieldRequest request);

        /// <summary>
        /// The update carries no data back beyond the Response itself, since its payload is Unit.
        /// </summary>
        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<Unit> UpdateRelatedActorField(UpdateRelatedActorFieldCommand command);

    }
}
