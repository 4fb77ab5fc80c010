using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients
{
    /// <summary>
    ///  Use this if you want to prepare and send email with attachments synchronously, during request
    /// </summary>
    public class SendEmailWithAttachmentsSyncCommand : ICommand, IHaveEmailMessage
    {
        /// <summary>
        /// Runs within the request, so the caller waits until sending has finished.
        /// </summary>
        public Optional<IList<int>> AttachmentsMediaItemIds { get; set; }
        public Optional<string> CultureName { get; set; }
        public required MessageInfo Message { get; set; }
        /// <summary>
        /// Extra attempts to make after an error; when unset, the server default applies.
        /// </summary>
        public Optional<int> NumberOfRetriesOnError { get; set; }
        public Optional<IList<ReportAttachmentSource>> ReportAttachments { get; set; }
    }
}
