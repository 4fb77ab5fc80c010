/*
 * Emails a sales order report, returning a SendEmailResult. Recipients, subject, body and entity
 * id are required; the attachment media item ids and report id are Optional, so a caller may leave
 * them unset.
 */
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class SendSalesOrderReportByEmailCommand : ICommandWithResult<SendEmailResult>
{
    public Optional<IList<int>> AttachmentsMediaItemIds
    {
        get;
        set;
    }
    public required string Body
    {
        get;
        set;
    }
    public required int EntityId
    {
        get;
        set;
    }
    public Optional<int> ReportId
    {
        get;
        set;
    }
    public required string Subject
    {
        get;
        set;
    }
    public required List<EmailAndName> To
    {
        get;
        set;
    }
}
