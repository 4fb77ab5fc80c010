/*
 * Success, or a refusal because the settlement's state is incorrect.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum UpdateSettlementResultCode
{
    Success = 1,

    IncorrectSettlementState = 2
}
