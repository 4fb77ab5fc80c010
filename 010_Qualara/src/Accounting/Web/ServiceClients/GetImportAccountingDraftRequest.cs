/*
 * Request with one required draft id, named Id here rather than DraftId.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetImportAccountingDraftRequest: IRequest
    {
        public required int Id { get; set; }
    }
}
