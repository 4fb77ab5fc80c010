/*
 * Fields by which lists of appendix attachments can be sorted, numbered from 1.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum AccountingAppendixAttachmentSortProperty
    {
        Title = 1,
        FileName,
        CreatedAt
    }
}
