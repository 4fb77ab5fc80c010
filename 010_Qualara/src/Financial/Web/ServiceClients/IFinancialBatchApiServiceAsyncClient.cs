/*
 * Extends IFinancialBatchApiServiceClient with an awaitable batch call that sends one BatchCommand
 * and resolves to a list of SequenceResult inside a Response.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Batching.CommandSequences;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial interface IFinancialBatchApiServiceAsyncClient : IFinancialBatchApiServiceClient
    {
		[MustUseReturnValue]
        Task<Response<IList<SequenceResult>>> ExecuteBatchAsync(BatchCommand command);
	}
}
