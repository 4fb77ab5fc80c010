/*
 * Asks for an email to be queued instead of sent at once. The result reports a kind and the id of
 * the queue item that was created.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients
{
    public class QueueEmailCommand : ICommandWithResult<QueueEmailResult>
    {
        /// <summary>
        /// Attachments given by media item id, kept apart from the byte attachments inside Message.
        /// </summary>
        public Optional<IList<int>> AttachmentsMediaItemIds { get; set; }
        public required MessageInfo Message { get; set; }
    }

    public class QueueEmailResult
    {
        public QueueEmailResultKind Kind { get; set; }
        public int QueueItemId { get; set; }
    }
}
