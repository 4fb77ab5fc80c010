/*
 * Reports the outcome of a VAT settlement status refresh as one result code.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class RefreshVatSettlementStatusResult
{
    public RefreshVatSettlementStatusResultCode ResultCode { get; set; }
}
