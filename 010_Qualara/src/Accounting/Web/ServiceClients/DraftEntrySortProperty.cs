/*
 * Sort fields for draft entries: financial date or whether the entry is booked.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum DraftEntrySortProperty
    {
        FinancialDate = 1,
        IsBooked
    }
}
