namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Describes how invoice-based instance filters are applied.
/// </summary>
public enum InstanceSerialNumberInvoiceFilterKind
{
    /// <summary>
    /// Values start at 1; 0 is not a defined filter kind.
    /// </summary>
    All = 1,
    WithAutomaticSerialNumber = 2
}
