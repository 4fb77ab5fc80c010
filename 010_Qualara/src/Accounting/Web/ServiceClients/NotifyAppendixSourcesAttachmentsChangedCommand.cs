/*
 * Command that batches change notifications about attachments of appendix sources; as a plain
 * ICommand it returns no result value.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;


namespace Qualara.Accounting.Web.ServiceClients
{
    public class NotifyAppendixSourcesAttachmentsChangedCommand :
        ICommand,
        IRequest
    {
        public required IList<AppendixSourcesAttachmentsChangedNotification> Notifications { get; set; }
    }
}
