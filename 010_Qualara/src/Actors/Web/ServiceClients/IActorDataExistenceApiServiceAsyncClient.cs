/*
 * Async form of the actor related-data check. It extends the synchronous interface, so an
 * implementation supplies both, and this member returns the same list wrapped in a Task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.OrganizationalUnits;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;

    public interface IActorDataExistenceApiServiceAsyncClient : IActorDataExistenceApiServiceClient
	{

        [MustUseReturnValue]
        Task<Response<List<ActorDataExistenceResult>>> CheckActorHasRelatedDataAsync(CheckActorHasRelatedDataRequest request);
    }
}
