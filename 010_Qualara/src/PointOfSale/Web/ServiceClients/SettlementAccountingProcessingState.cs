namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Represents accounting processing state of the settlement accounting flow or relation.
/// </summary>
public enum SettlementAccountingProcessingState
{
    /// <summary>
    /// Later members count on from 1, so Submitted is 2, Succeeded 3 and Failed 4; inserting a
    /// member shifts them.
    /// </summary>
    None = 1,
    Submitted,
    Succeeded,
    Failed,
}
