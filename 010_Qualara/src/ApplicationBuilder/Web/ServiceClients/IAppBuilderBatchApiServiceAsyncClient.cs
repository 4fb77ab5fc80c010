/*
 * Declares the asynchronous form of the batch client. It extends the synchronous contract, so an
 * implementer must also supply ExecuteBatch, and its Task yields the same Response holding a list
 * of SequenceResult.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public interface IAppBuilderBatchApiServiceAsyncClient : IAppBuilderBatchApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<IList<SequenceResult>>> ExecuteBatchAsync(BatchCommand command);
    }
}
