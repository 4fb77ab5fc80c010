/*
 * Request with a single required draft id, the same shape as the not-matched-amount request.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetImportAccountingDraftPendingAccountsRequest : IRequest
    {
        public required int DraftId { get; set; }
    }
}
