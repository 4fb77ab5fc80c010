/*
 * Outcome of marking a sale delivered: a success flag and a result code.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class MarkSaleDeliveredResult
{
    public bool IsSuccess { get; set; }

    public MarkSaleDeliveredResultCode ResultCode { get; set; }
}
