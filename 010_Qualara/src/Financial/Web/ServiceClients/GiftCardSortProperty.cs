/*
 * Eleven gift card properties to sort by, fixed at 1 to 11; the default value 0 matches no member.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum GiftCardSortProperty
{
    CreatedAt = 1,
    CreatedBy = 2,
    Amount = 3,
    WithdrawnAmount = 4,
    SoldAt = 5,
    Identifier = 6,
    OrganizationalUnit = 7,
    UsedAt = 8,
    DiscardedAt = 9,
    TypeDisplayName = 10,
    WebCode = 11
}
