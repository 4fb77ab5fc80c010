/*
 * Request with one required draft id and no other fields.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetImportAccountingDraftNotMatchedAmountRequest : IRequest
    {
        public required int DraftId { get; set; }
    }
}
