/*
 * Synchronous actor lookup contract. Identifier and pattern lookups return a single item inside
 * GetResult, while LookupActors returns a List of ActorLookupResultEntry, which makes it the
 * member that can carry several matches.
 */
using System.Collections.Generic;

namespace Qualara.Actors.Web.ServiceClients
{
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Api.Response;

	public interface IActorLookupApiServiceClient
	{
        [MustUseReturnValue]
        Response<GetResult<Qualara.Core.Contract.Api.EntityDescriptor>> GetActorByIdentifier(GetActorByIdentifierRequest request);


        [MustUseReturnValue]
        Response<GetResult<GetActorByPatternResult>> GetActorByPattern(GetActorByPatternRequest request);

        [MustUseReturnValue]
        Response<List<ActorLookupResultEntry>> LookupActors(LookupActorsRequest request);
    }
}
