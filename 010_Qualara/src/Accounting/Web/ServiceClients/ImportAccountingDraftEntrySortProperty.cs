/*
 * Sort keys for import draft entries: FinancialDate 1, Amount 2.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum ImportAccountingDraftEntrySortProperty
{
    FinancialDate = 1,
    Amount = 2,
}
