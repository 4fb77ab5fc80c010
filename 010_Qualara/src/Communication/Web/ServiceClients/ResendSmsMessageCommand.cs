/*
 * Command naming, by its external id, the SMS message to send again.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Communication.Web.ServiceClients
{
    public class ResendSmsMessageCommand : ICommand
    {
        public required int ExternalId { get; set; }
    }
}
