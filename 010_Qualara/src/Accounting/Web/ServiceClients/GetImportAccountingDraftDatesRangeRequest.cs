/*
 * Request with a required draft id and a required IncludeMatched flag, which the caller must set
 * explicitly to true or false.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetImportAccountingDraftDatesRangeRequest : IRequest
    {
        public required int DraftId { get; set; }

        public required bool IncludeMatched { get; set; }
    }
}
