/*
 * Reports the send outcome kind, an error string and the SMS sending operation id.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class SendSmsInAccountingResult
{
    public string Error { get; set; }
    public SendSmsInAccountingResultKind ResultKind { get; set; }
    public int SmsSendingOperationId { get; set; }
}
