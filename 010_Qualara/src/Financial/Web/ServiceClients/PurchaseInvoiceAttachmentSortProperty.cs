/*
 * Lists the sort keys for purchase invoice attachments, numbered 1 to 4.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PurchaseInvoiceAttachmentSortProperty
{
    Title = 1,
    CreatedAt = 2,
    FileName = 3,
    FileExtension = 4,
}
