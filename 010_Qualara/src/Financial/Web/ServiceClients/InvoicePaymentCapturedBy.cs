namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Describes a way payment captured by.
/// </summary>
public enum InvoicePaymentCapturedBy
{
    /// <summary>
    /// Payment captured by None.
    /// </summary>
    None = 0,

    /// <summary>
    /// Payment captured by sapera.
    /// </summary>
    Sapera = 1,

    /// <summary>
    /// Payment captured manually.
    /// </summary>
    Manually = 2,
}
