/*
 * Match candidate kinds: FinancialEntry 1, DraftEntry 2, explicitly numbered.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum ImportAccountingMatchCandidateKind
{
    FinancialEntry = 1,
    DraftEntry = 2,
}
