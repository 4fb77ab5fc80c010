/*
 * Reports the outcome for one send email requisition: IsSent and the id are required, while
 * ErrorMessage is Optional and can be omitted.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class NotifySendEmailRequisitionProcessedCommand
        : ICommand
    {
        public Optional<string> ErrorMessage { get; set; }
        public required bool IsSent { get; set; }
        public required int SendEmailRequisitionId { get; set; }
    }
}
