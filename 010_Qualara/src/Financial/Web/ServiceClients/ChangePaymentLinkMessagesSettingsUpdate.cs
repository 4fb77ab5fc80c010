/*
 * Partial update of the texts for payment link messages: email subject and body, SMS text and a
 * report system name, each wrapped in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangePaymentLinkMessagesSettingsUpdate : IModelUpdateContract<PaymentLinkMessagesSettings>
{
    public Optional<string> EmailBodyText { get; set; }
    public Optional<string> EmailSubject { get; set; }
    public Optional<string> ReportSystemName { get; set; }
    public Optional<string> SmsText { get; set; }
}
