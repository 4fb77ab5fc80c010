/*
 * Result codes for getting contra account settings; Success is 1, and the default value 0 matches
 * no member.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum GetContraAccountSettingsResultCode
{
    Success = 1,
    NoProductInstance = 2,
    NoActionCodeAccountNumber = 3,
    NoProductManufacturer = 4,
    NoProductManufacturerCustomerSettings = 5
}
