/*
 * Awaitable batch execution: one BatchCommand goes in and one Response comes back holding an IList
 * of SequenceResult, so the caller reads every sequence result from a single reply.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Response;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IAccountingBatchApiServiceAsyncClient : IAccountingBatchApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<IList<SequenceResult>>> ExecuteBatchAsync(BatchCommand command);
    }
}
