namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Kind of result from print shipping label operation
/// </summary>
public enum PrintShippingLabelResultKind
{
    /// <summary>
    /// Success is 1, and the other values name why no label was printed.
    /// </summary>
    Success = 1,

    SaleOrderNotFound = 2,

    MissingShipmentId = 3,

    InvalidConfiguration = 4,
}
