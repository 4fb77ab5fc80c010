/*
 * Single-entry counterpart of the entries request: one required entry id instead of a list.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetEntrySettlementRelationsForEntryRequest : IRequest
    {
        public required int EntryId { get; set; }
    }
}
