/*
 * Lists quote attachment sort keys; unlike order attachments, there is no FileExtension key.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum SalesOrderQuoteAttachmentSortProperty
{
    Title = 1,
    CreatedAt = 2,
    FileName = 3,
}
