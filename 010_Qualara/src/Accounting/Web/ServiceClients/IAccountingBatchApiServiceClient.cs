/*
 * Synchronous batch client: its single call runs a BatchCommand and returns an IList of
 * SequenceResult in one Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Response;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients
{
    public partial interface IAccountingBatchApiServiceClient
    {
        [MustUseReturnValue]
        Response<IList<SequenceResult>> ExecuteBatch(
            BatchCommand command);
    }
}
