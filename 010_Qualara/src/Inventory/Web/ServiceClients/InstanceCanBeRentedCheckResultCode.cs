/*
 * Success is 1, then OtherRentalsExist is 2 and NotOnStock is 3 by position.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public enum InstanceCanBeRentedCheckResultCode
{
    Success = 1,
    OtherRentalsExist,
    NotOnStock
}
