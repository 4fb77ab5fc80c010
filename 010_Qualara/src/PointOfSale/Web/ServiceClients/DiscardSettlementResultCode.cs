/*
 * Settlement discard outcome: success or incorrect settlement state.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum DiscardSettlementResultCode
{
    Success = 1,
    IncorrectSettlementState = 2,
}
