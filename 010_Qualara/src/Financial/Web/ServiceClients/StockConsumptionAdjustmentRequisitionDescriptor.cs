namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Describes a stock consumption adjustment requisition by Id, a string State and a nullable Error
/// message.
/// </summary>
public class StockConsumptionAdjustmentRequisitionDescriptor
{
    public string? Error { get; set; }
    public int Id { get; set; }
    public string State { get; set; }
}
