/*
 * Request with a required IReadOnlyList of entry ids, so consumers of the request can read the ids
 * but not add them.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetEntrySettlementRelationsForEntriesRequest : IRequest
    {
        public required IReadOnlyList<int> EntryIds { get; set; }
    }
}
