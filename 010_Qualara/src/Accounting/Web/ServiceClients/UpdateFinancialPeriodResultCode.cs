/*
 * Financial period update outcomes, with Success 1 as the only member.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum UpdateFinancialPeriodResultCode
{
    Success = 1,
}
