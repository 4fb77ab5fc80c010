/*
 * Adds an awaitable form of ExecuteBatch to the inherited synchronous one, taking a BatchCommand
 * and returning SequenceResult items in a Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorsBatchApiServiceAsyncClient : IActorsBatchApiServiceClient
{
	[MustUseReturnValue]
	Task<Response<IList<SequenceResult>>> ExecuteBatchAsync(BatchCommand command);
}
