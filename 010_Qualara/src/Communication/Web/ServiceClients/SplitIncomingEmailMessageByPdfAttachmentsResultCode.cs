/*
 * Result codes for splitting an incoming email by its PDF attachments, where Success is 1 and
 * NoPdfAttachments is 2.
 */
namespace Qualara.Communication.Web.ServiceClients
{
    public enum SplitIncomingEmailMessageByPdfAttachmentsResultCode
    {
        Success = 1,
        NoPdfAttachments
    }
}
