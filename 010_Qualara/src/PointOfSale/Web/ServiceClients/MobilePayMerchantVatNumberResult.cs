/*
 * Result that holds a success flag, a result code and a merchant VAT number.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class MobilePayMerchantVatNumberResult
{
    public bool IsSuccess { get; set; }

    public string MerchantVatNumber { get; set; }

    public MobilePayMerchantVatNumberResultCode ResultCode { get; set; }
}
