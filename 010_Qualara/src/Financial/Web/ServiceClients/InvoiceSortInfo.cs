/*
 * One sort key for invoice lists; both property and direction must be set.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class InvoiceSortInfo
{
    public required InvoiceSortProperty Property { get; set; }
    public required SortDirection SortDirection { get; set; }
}
