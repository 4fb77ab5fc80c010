/*
 * Success is 1 and NotExists is implicitly 2; the value 0 matches no code.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public enum ImportShadowProductResultCode
{
    Success = 1,
    NotExists
}
