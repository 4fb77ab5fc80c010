/*
 * Interest calculation start outcomes: Success 1, then two failure reasons.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum StartInterestCalculationResultKind
{
    Success = 1,
    NoDebtors,
    DebtorsHavePendingSettlements,
}
