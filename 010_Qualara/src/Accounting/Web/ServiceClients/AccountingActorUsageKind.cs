/*
 * Ways an accounting actor can be in use, numbered from 1.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum AccountingActorUsageKind
    {
        NotEmptyBookedBalance = 1,
        NotBookedDraftEntries,
        FinancialEntries
    }
}
