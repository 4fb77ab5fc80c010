/*
 * Declares one blocking call that runs a BatchCommand and returns its SequenceResult values as an
 * IList inside a Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Response;

using System.Collections.Generic;

namespace Qualara.Scheduling.Web.ServiceClients
{
	public interface ISchedulingBatchApiServiceClient
	{
		[MustUseReturnValue]
		Response<IList<SequenceResult>> ExecuteBatch(BatchCommand command);
	}
}
