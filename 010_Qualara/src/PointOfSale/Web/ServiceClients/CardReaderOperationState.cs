namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Failed and Cancelled share the value 4 and cannot be told apart once stored.
/// </summary>
public enum CardReaderOperationState
{
    InProgress = 1,
    Completed = 2,
    Aborted = 3,
    Failed = 4,
    Cancelled = 4,
}
