/*
 * Result codes for approving a purchase invoice, where Success is 1 and SalesOrderNotExists is 5.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum ApprovePurchaseInvoiceResultCode
    {
        Success = 1,
        NotEnabledBySettings,
        IncorrectRequestState,
        NotApprover,
        SalesOrderNotExists
    }
}
