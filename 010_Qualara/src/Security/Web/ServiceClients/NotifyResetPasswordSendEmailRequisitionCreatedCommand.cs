/*
 * Command linking a reset password operation id to a send email requisition id; both are required
 * integers.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class NotifyResetPasswordSendEmailRequisitionCreatedCommand
        : ICommand
    {
        public required int ResetPasswordOperationId { get; set; }
        public required int SendEmailRequisitionId { get; set; }
    }
}
