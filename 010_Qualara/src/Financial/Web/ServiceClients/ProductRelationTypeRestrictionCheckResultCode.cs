/*
 * Lists restriction check failures only; it has no Success member, unlike the result enums around
 * it.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum ProductRelationTypeRestrictionCheckResultCode
{
    QuantityLimitExceeded = 1,
    ItemsWithDifferentQuantitySign = 2,
}
