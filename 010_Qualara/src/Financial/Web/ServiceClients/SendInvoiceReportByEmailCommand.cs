/*
 * Emails an invoice report to the To recipients and returns a SendEmailResult. EntityId, Subject,
 * Body and To are required; attachments, report id and sender are Optional. It is the only one of
 * the three report email commands here with a From field.
 */
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class SendInvoiceReportByEmailCommand : ICommandWithResult<SendEmailResult>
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
    public Optional<EmailAndName?> From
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
