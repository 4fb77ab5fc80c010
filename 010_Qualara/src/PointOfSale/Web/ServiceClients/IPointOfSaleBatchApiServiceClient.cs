/*
 * Declares one blocking call that runs a BatchCommand and returns its SequenceResult list, from
 * the CommandSequences namespace, inside one Response.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IPointOfSaleBatchApiServiceClient
{
    [MustUseReturnValue]
    Response<IList<SequenceResult>> ExecuteBatch(
        BatchCommand command);
}
