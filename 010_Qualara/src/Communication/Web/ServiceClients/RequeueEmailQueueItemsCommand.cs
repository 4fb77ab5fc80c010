/*
 * Requeues the email queue items picked by a filter. The result reports how many items the filter
 * selected, a maximum count, how many items were requeued, and which items were skipped and why.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Localization;
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients
{
    public class RequeueEmailQueueItemsCommand : ICommandWithResult<RequeueEmailQueueItemsResult>
    {
        public required EmailQueueItemFilter Filter { get; set; }
    }

    public class RequeueEmailQueueItemsResult
    {
        public RequeueEmailQueueItemsResultKind Kind { get; set; }

        public int MaxItemsCount { get; set; }

        public int RequeuedCount { get; set; }

        public int SelectedItemsCount { get; set; }

        public IReadOnlyList<SkippedEmailQueueItem> SkippedItems { get; set; }
    }
}
