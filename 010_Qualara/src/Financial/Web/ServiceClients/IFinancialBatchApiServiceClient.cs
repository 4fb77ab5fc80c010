/*
 * Declares the blocking batch call. It takes one BatchCommand and returns an IList of
 * SequenceResult within a Response, which callers are expected to inspect.
 */
using System.Collections.Generic;
using System.Net.Http;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Newtonsoft.Json;
using Qualara.Core.Contract.Api.Batching.CommandSequences;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial interface IFinancialBatchApiServiceClient
    {
		[MustUseReturnValue]
        Response<IList<SequenceResult>> ExecuteBatch(BatchCommand command);
    }
}
