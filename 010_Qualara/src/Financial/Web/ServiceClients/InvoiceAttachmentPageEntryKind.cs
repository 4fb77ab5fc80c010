namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Describes the origin of an invoice attachment entry when paging through attachments.
/// </summary>
public enum InvoiceAttachmentPageEntryKind
{
    /// <summary>
    /// Tells whether an attachment came from the invoice or from its sales order, because a page
    /// mixes both.
    /// </summary>
    Invoice = 1,
    SalesOrder = 2
}
