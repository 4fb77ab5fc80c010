/*
 * Takes a ServerBatchCommand and answers with a list of SequenceResult wrapped in a Response. The
 * method attribute targets the service client with SkipGeneration set to true.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Core.Contract.Batching
{
	public interface IBatchService
	{
		[ApiMethodGeneration(ApiClient = ApiClient.Service, SkipGeneration = BooleanOption.True)]
		Response<IList<SequenceResult>> ExecuteBatch(ServerBatchCommand command);
	}
}
