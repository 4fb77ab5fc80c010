// Generated
#nullable disable

using System.Collections.Generic;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Describes a request to queue an invoice report by email, typed through ICommandWithResult to
/// yield a QueueEmailWithReportResult.
/// </summary>
public class QueueInvoiceReportByEmailCommand : ICommandWithResult<QueueEmailWithReportResult>
{
    public Optional<IList<int>> AttachmentsMediaItemIds { get; set; }

    public required string Body { get; set; }

    public required int EntityId { get; set; }

    public Optional<EmailAndName> From { get; set; }

    public Optional<IList<ReportAttachmentDescriptor>> ReportAttachments { get; set; }

    public required int ReportId { get; set; }

    public required string Subject { get; set; }

    /// <summary>
    /// To, Body, EntityId, ReportId and Subject are required, so an object initializer that leaves
    /// any of them out fails to compile. The Optional members may be left out.
    /// </summary>
    public required List<EmailAndName> To { get; set; }
}
