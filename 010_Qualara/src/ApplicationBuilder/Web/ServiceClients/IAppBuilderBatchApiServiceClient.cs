/*
 * Synchronous batch client contract: one call sends a BatchCommand and returns a Response whose
 * value is an IList of SequenceResult entries.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public interface IAppBuilderBatchApiServiceClient
    {
        [MustUseReturnValue]
        Response<IList<SequenceResult>> ExecuteBatch(BatchCommand command);
    }
}
