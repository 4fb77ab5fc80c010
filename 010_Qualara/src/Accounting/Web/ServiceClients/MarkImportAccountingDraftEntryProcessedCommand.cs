/*
 * Command that marks one import accounting draft entry as processed; it returns Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class MarkImportAccountingDraftEntryProcessedCommand : ICommandWithResult<Core.Contract.Api.Response.Result.Unit>
    {
        /// <summary>
        /// EntityId names a single entry, unlike the draft-wide DraftId command.
        /// </summary>
        public required int EntityId { get; set; }
    }
}
