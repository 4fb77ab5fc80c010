/*
 * Request with one required import accounting draft id, named in full rather than DraftId.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetImportAccountingDraftAiiaContextRequest : IRequest
{
    public required int ImportAccountingDraftId { get; set; }
}
