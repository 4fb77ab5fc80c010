/*
 * Sort keys for Vipps agreements; 0 matches no member here.
 */
namespace Qualara.Payments.Web.ServiceClients;

public enum VippsAgreementSortProperty
{
    DisplayName = 1,
}
