/*
 * Adds a Task-returning ExecuteBatchAsync to the synchronous batch contract it extends. A
 * BatchCommand goes in, and an IList of SequenceResult comes back inside a Response.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IInventoryBatchApiServiceAsyncClient : IInventoryBatchApiServiceClient
{
    [MustUseReturnValue] Task<Response<IList<SequenceResult>>> ExecuteBatchAsync(BatchCommand command);
}
