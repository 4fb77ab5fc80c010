/*
 * Lists the sort keys for refund coupons, numbered 1 to 5.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum RefundCouponSortProperty
{
    CreatedAt = 1,
    CreatedBy = 2,
    Amount = 3,
    Identifier = 4,
    OrganizationalUnit = 5,
}
