namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Represents the recalculate stock consumption operation model containing detailed
/// information about the invoice and pos settlement statistics.
/// </summary>
public class RecalculateStockConsumptionOperationModel
{
    /// <summary>
    /// Pairs an operation with separate statistics for invoices and for POS settlements.
    /// </summary>
    public RecalculateStockConsumptionStatisticModel InvoiceStatistics { get; set; } = null!;
    public RecalculateStockConsumptionOperation Operation { get; set; } = null!;
    public RecalculateStockConsumptionStatisticModel PosSettlementStatistics { get; set; } = null!;
}
