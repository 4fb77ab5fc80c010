namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// This limit applies in both directions, to requests and to responses.
/// </summary>
public static class SalesItemAccountingConstants
{
    /// <summary>
    /// The maximum number of items which can be passed from/to backend
    /// </summary>
    public const int MaxItemsCount = 100;
}
