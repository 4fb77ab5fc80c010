namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Describes a property by which invoice attachments may be sorted.
/// </summary>
public enum InvoiceAttachmentSortProperty
{
    /// <summary>
    /// Numbered from 1; 0 is not a valid sort property.
    /// </summary>
    Title = 1,
    CreatedAt = 2,
    FileName = 3
}
