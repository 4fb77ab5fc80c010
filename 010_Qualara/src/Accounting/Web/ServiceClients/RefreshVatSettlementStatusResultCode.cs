/*
 * VAT status refresh outcomes: Success 1, then four failure reasons 2 to 5.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum RefreshVatSettlementStatusResultCode
{
    Success = 1,
    NotApproved,
    IncorrectSettlementState,
    NotExists,
    CvrNotRegistered,
}
