/*
 * Attachment sources: Report is 1 and ManualUpload is 2.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum FinancialAttachmentSourceKind
    {
        Report = 1,
        ManualUpload
    }
}
