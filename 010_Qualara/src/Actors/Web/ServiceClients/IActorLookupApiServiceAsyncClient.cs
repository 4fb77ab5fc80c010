/*
 * Async actor lookup contract built on IActorLookupApiServiceClient. It offers Task-returning
 * forms of lookup by identifier, by pattern, and by a general lookup request. Each member keeps
 * its sync twin's request type and result type, only wrapped in a Task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Api.Response;

	public interface IActorLookupApiServiceAsyncClient : IActorLookupApiServiceClient
	{
        [MustUseReturnValue]
        Task<Response<GetResult<Qualara.Core.Contract.Api.EntityDescriptor>>> GetActorByIdentifierAsync(GetActorByIdentifierRequest request);


        [MustUseReturnValue]
        Task<Response<GetResult<GetActorByPatternResult>>> GetActorByPatternAsync(GetActorByPatternRequest request);
  
        [MustUseReturnValue]
        Task<Response<List<ActorLookupResultEntry>>> LookupActorsAsync(LookupActorsRequest request);
    }
}
