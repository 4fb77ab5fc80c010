/*
 * Outcome of marking a sale in delivery: a success flag and a result code.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class MarkSaleInDeliveryResult
{
    public bool IsSuccess { get; set; }

    public MarkSaleInDeliveryResultCode ResultCode { get; set; }
}
