/*
 * Sort keys for match candidates: FinancialDate 1, Amount 2.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum ImportAccountingMatchCandidatesSortProperty
{
    FinancialDate = 1,
    Amount = 2,
}
