/*
 * Returns whether planning a sale acquisition succeeded, plus a result code.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class PlanSaleAcquisitionResult
{
    public bool IsSuccess { get; set; }

    public PlanSaleAcquisitionResultCode ResultCode { get; set; }
}
