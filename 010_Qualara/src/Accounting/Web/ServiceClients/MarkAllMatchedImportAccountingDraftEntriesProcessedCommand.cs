/*
 * Command carrying only a draft id, sent to mark matched import draft entries as processed; it
 * returns the empty Unit result.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class MarkAllMatchedImportAccountingDraftEntriesProcessedCommand : ICommandWithResult<Core.Contract.Api.Response.Result.Unit>
    {
        public required int DraftId { get; set; }
    }
}
