/*
 * Cancellation outcome given as both a success flag and a result code, which are set separately.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class CancelLatestCardTransactionResult
{
    public bool IsSuccess { get; set; }
    public CancelLatestCardTransactionResultCode ResultCode { get; set; }
}
