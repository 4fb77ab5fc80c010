/*
 * Runs a BatchCommand in one call, returning an IList of SequenceResult inside a single Response
 * for the whole batch.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorsBatchApiServiceClient
{
	[MustUseReturnValue]
	Response<IList<SequenceResult>> ExecuteBatch(BatchCommand command);
}
