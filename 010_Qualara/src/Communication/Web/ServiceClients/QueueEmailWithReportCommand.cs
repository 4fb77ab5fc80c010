/*
 * Queues an email whose attachments include generated reports, each described by a
 * ReportAttachmentSource. The result holds a result kind and two ids, and both ids are nullable,
 * so a result may carry neither.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients
{
    public class QueueEmailWithReportCommand : ICommandWithResult<QueueEmailWithReportResult>, IHaveEmailMessage
    {
        public Optional<IList<int>> AttachmentsMediaItemIds { get; set; }
        public Optional<string> CultureName { get; set; }
        public required MessageInfo Message { get; set; }
        /// <summary>
        /// Marked required, but an empty list still satisfies that.
        /// </summary>
        public required List<ReportAttachmentSource> ReportAttachments { get; set; }
    }

    public class QueueEmailWithReportResult
    {
        public int? FailedReportId { get; set; }
        public int? QueueItemId { get; set; }
        public QueueEmailWithReportResultKind ResultKind { get; set; }
    }
}
