/*
 * Sort keys for Vipps sales unit pages; 0 matches no member.
 */
namespace Qualara.Payments.Web.ServiceClients;

public enum VippsSalesUnitSortProperty
{
    DisplayName = 1,
    MerchantSerialNumber = 2,
}
