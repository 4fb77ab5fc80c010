/*
 * Carries an accounting draft id and redirection parameters; both are required, so each must be
 * set when the command is built.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ReserveAiiaRedirectionCallbackStateCommand : ICommand
    {
        public required int AccountingDraftId { get; set; }
        public required RedirectToQualaraParams RedirectionParams { get; set; }
    }
}
