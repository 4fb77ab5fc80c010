/*
 * Starts a bulk email send that returns an int. Each model holds one message, its media and report
 * attachment sources, an optional culture name and a Guid unique id. SendEmailsOperationResult,
 * declared here, has no members.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using System;
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients
{
    public class SendEmailsOperationResult
    {
    }

    public class SendEmailWithAttachmentsModel
    {
        public Optional<IList<int>> AttachmentsMediaItemIds { get; set; }
        public Optional<string> CultureName { get; set; }
        public MessageInfo Message { get; set; }
        public Optional<IList<ReportAttachmentSource>> ReportAttachments { get; set; }
        public Guid UniqueId { get; set; }
    }

    public class StartBulkSendEmailsOperationCommand : ICommandWithResult<int>
    {
        public Optional<int> AttemptsCount { get; set; }
        /// <summary>
        /// Marked required, but an empty list still satisfies that.
        /// </summary>
        public required IList<SendEmailWithAttachmentsModel> Models { get; set; }
    }
}
