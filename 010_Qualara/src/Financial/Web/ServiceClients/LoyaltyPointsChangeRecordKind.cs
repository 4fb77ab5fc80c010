/*
 * Distinguishes records that receive points, spend points, or discard spent points.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum LoyaltyPointsChangeRecordKind
{
    ReceivePoints = 1,
    SpendPoints = 2,
    DiscardSpendPoints = 3,
}
