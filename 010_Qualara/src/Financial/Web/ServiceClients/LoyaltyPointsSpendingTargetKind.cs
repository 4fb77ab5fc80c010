/*
 * Holds a single spending target, Sale = 1, so the default 0 is unnamed.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum LoyaltyPointsSpendingTargetKind
{
    Sale = 1,
}
