/*
 * Criteria for choosing debtors: CustomerIds 1, DebtorCategory 2.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum StartInterestCalculationCriteriaKind
{
    CustomerIds = 1,
    DebtorCategory
}
