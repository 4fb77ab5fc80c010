namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Represents the recalculate stock consumption statistic model.
/// </summary>
public class RecalculateStockConsumptionStatisticModel
{
    /// <summary>
    /// Gets or sets the affected count.
    /// </summary>
    public int AffectedCount { get; set; }

    /// <summary>
    /// Gets or sets the corrected count.
    /// </summary>
    public int CorrectedCount { get; set; }

    /// <summary>
    /// Gets or sets the processed count.
    /// </summary>
    public int ProcessedCount { get; set; }
}
