namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// What to do if ?purchase invoice lacks attachment? condition is true
/// </summary>
public enum PurchaseInvoiceAttachmentAbsenceOnBookCheckKind
{
    /// <summary>
    /// Allow booking even if purchase invoice lacks attachment
    /// </summary>
    Allow = 1,

    /// <summary>
    /// Disallow booking if purchase invoice lacks attachment
    /// </summary>
    Disallow = 2,

    /// <summary>
    /// Only show warning if purchase invoice lacks attachment
    /// </summary>
    ShowWarning = 3,
}
