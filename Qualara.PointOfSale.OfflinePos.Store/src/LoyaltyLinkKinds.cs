/*
 * Loyalty link kind codes 1 to 5, held as int constants rather than an enum.
 */
namespace Qualara.PointOfSale.OfflinePos.Store;

public static class LoyaltyLinkKinds
{
    public const int Product = 1;
    public const int Category = 2;
    public const int SearchTag = 3;
    public const int ActorGroup = 4;
    public const int DebtorCategory = 5;
}
