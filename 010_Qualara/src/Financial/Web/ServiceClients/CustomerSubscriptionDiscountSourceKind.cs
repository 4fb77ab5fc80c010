/*
 * Discount source kinds; Empty is 4 and stands apart from 0.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum CustomerSubscriptionDiscountSourceKind
    {
        Amount = 1,
        Percent,
        FixedPrice,
        Empty
    }
}
