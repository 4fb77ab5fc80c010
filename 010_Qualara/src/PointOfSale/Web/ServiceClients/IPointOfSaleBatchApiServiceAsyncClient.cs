/*
 * Adds ExecuteBatchAsync, the Task-returning form of the batch call. One BatchCommand goes in, and
 * a list of SequenceResult values comes back inside a single Response.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IPointOfSaleBatchApiServiceAsyncClient : IPointOfSaleBatchApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<IList<SequenceResult>>> ExecuteBatchAsync(
        BatchCommand command);
}
