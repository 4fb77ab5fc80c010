/*
 * Synchronous contract for checking whether actors have related data. The answer is a List of
 * ActorDataExistenceResult, so one request can yield several entries.
 */
using System.Collections.Generic;

namespace Qualara.Actors.Web.ServiceClients
{
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.OrganizationalUnits;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;

	public interface IActorDataExistenceApiServiceClient
	{

        [MustUseReturnValue]
        Response<List<ActorDataExistenceResult>> CheckActorHasRelatedData(CheckActorHasRelatedDataRequest request);
    }
}
