/*
 * Security code check: verified, not verified, or no code defined.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum CheckPosSecurityCodeResultCode
{
    Verified = 1,
    NotVerified = 2,
    NotDefined = 3,
}
