/*
 * Reasons a financial entry is created, numbered 1 to 5.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum FinancialEntryCreationReasonKind
    {
        AccountEntry = 1,
        VatEntry,
        ContraAccountEntry,
        EuVatEntry,
        AllocationEntry
    }
}
