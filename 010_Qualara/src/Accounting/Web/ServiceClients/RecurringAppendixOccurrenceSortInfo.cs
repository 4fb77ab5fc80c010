/*
 * Sort request for occurrences: the property to sort by and the direction, both required.
 */
using Qualara.Core.Contract.Api;


namespace Qualara.Accounting.Web.ServiceClients
{
    public class RecurringAppendixOccurrenceSortInfo
    {
        public required RecurringAppendixOccurrenceSortProperty Property { get; set; }
        public required SortDirection SortDirection { get; set; }
    }
}
