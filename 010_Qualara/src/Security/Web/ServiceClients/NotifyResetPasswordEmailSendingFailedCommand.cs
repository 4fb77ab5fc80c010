/*
 * Command tied to a reset password operation by its required integer id, with an Optional
 * ErrorMessage that may be left unset.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Security.Web.ServiceClients
{
    public class NotifyResetPasswordEmailSendingFailedCommand
        : ICommand
    {
        public Optional<string> ErrorMessage { get; set; }
        public required int ResetPasswordOperationId { get; set; }
    }
}
