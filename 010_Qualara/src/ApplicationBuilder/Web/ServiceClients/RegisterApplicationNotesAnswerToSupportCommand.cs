/*
 * Registers an answer to application notes sent to support. It carries the notes id, an HTML body,
 * and the sender and support email addresses, all required.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class RegisterApplicationNotesAnswerToSupportCommand : ICommand
    {
        public required int ApplicationNotesId { get; set; }
        public required string HtmlBody { get; set; }
        public required string SenderEmail { get; set; }
        public required string SupportEmail { get; set; }
    }
}
