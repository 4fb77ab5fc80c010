/*
 * Result wrapping the appendix attachments in a read-only list.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class GetAccountingAppendixAttachmentsResult
{
    /// <summary>
    /// There is no initializer, so this stays null until it is assigned.
    /// </summary>
    public IReadOnlyList<AccountingAppendixAttachment> Attachments { get; set; }
}
