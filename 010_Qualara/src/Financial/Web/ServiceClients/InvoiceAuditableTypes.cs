namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Lists all auditable entity types for the invoice bounded context.
/// </summary>
public static class InvoiceAuditableTypes
{
    /// <summary>
    /// nameof yields the text "InvoiceItem", so renaming the constant changes the stored type name.
    /// </summary>
    public const string InvoiceItem = nameof(InvoiceItem);
}
