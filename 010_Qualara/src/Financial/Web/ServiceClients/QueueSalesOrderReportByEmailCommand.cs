// Generated
#nullable disable

using System.Collections.Generic;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Describes a request to queue a sales order report by email, with the same members as the quote
/// variant. Body, EntityId, ReportId, Subject and To must all be set in the initializer, or the
/// code will not compile.
/// </summary>
public class QueueSalesOrderReportByEmailCommand : ICommandWithResult<QueueEmailWithReportResult>
{
    public Optional<IList<int>> AttachmentsMediaItemIds { get; set; }

    public required string Body { get; set; }

    public required int EntityId { get; set; }

    public required int ReportId { get; set; }

    public required string Subject { get; set; }

    public required List<EmailAndName> To { get; set; }
}
