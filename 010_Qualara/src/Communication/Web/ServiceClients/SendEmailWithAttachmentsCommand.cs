using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients
{
    /// <summary>
    ///  Use this if you want to prepare and send email with attachments, uses job
    /// </summary>
    public class SendEmailWithAttachmentsCommand : ICommand, IHaveEmailMessage
    {
        /// <summary>
        /// Optional attachment sources; any of them may be left unset.
        /// </summary>
        public Optional<IList<int>> AttachmentsMediaItemIds { get; set; }
        /// <summary>
        /// Culture used when the report attachments are rendered.
        /// </summary>
        public Optional<string> CultureName { get; set; }
        public required MessageInfo Message { get; set; }
        public Optional<IList<ReportAttachmentSource>> ReportAttachments { get; set; }
    }
}
