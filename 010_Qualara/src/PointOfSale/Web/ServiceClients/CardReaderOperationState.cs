namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Each state has its own value, so Failed and Cancelled stay apart once stored.
/// </summary>
public enum CardReaderOperationState
{
    InProgress = 1,
    Completed = 2,
    Aborted = 3,
    Failed = 4,
    Cancelled = 5,
}
