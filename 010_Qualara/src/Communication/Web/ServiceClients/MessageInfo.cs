/*
 * Describes one outgoing email: the sender, the recipients, the subject and the HTML body.
 * Optional extras include attachments, automatic and explicit copies, an external source and an
 * organizational unit, and any of these may be left unset.
 */
using Qualara.Core.Contract.Api;
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients
{
    public class MessageInfo
    {
        public Optional<IReadOnlyList<SimpleAttachment>> Attachments { get; set; }
        public Optional<List<string>> AutomaticBccEmailAddresses { get; set; }
        public Optional<List<string>> AutomaticCcEmailAddresses { get; set; }
        public Optional<EmailAndName> Bcc { get; set; }
        public Optional<ExternalEmailSource> ExternalEmailSource { get; set; }

        public EmailAndName From { get; set; }

        public string HtmlBody { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
        public string Subject { get; set; }

        public List<EmailAndName> To { get; set; }

        public MessageInfo()
        {
            // The recipient list starts empty rather than null, so callers can add to To right
            // after construction.
            To = new List<EmailAndName>();
        }
    }
}
