namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Open is 1, so an unset 0 is neither open nor closed.
/// </summary>
public enum SalesOrderClaimState
{
    /// <summary>
    /// Sales order claim is opened
    /// </summary>
    Open = 1,

    /// <summary>
    /// Sales order claim is closed
    /// </summary>
    Closed = 2,
}
