/*
 * Result of splitting an incoming email by its PDF attachments, given as a result code plus a list
 * of copy results.
 */
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients
{
    public class SplitIncomingEmailMessageByPdfAttachmentsResult
    {
        public IReadOnlyList<CopyIncomingEmailMessageResult> CopyMessageResults { get; set; }
        public SplitIncomingEmailMessageByPdfAttachmentsResultCode ResultCode { get; set; }
    }
}
