/*
 * Ways a draft can be in use; the values run 1 to 5.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum AccountingDraftUsageKind
    {
        HasBookedEntries = 1,
        HasDraftEntries,
        HasFinancialSetup,
        HasAppendix,
        HasRecurringAppendixTemplates
    }
}
