/*
 * Extends the synchronous scheduling batch client with an awaitable ExecuteBatchAsync, which takes
 * the same BatchCommand and yields the same list of SequenceResult values.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Response;

using System.Collections.Generic;

namespace Qualara.Scheduling.Web.ServiceClients
{
	public interface ISchedulingBatchApiServiceAsyncClient : ISchedulingBatchApiServiceClient
	{
		[MustUseReturnValue]
		Task<Response<IList<SequenceResult>>> ExecuteBatchAsync(BatchCommand command);
	}
}
