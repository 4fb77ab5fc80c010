/*
 * Synchronous contract that runs a BatchCommand and returns the SequenceResult items as an IList
 * inside a Response.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IInventoryBatchApiServiceClient
{
    [MustUseReturnValue] Response<IList<SequenceResult>> ExecuteBatch(BatchCommand command);
}
