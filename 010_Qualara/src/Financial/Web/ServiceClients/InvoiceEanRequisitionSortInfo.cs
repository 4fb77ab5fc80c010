/*
 * One sort key for requisition lists; required forces both fields to be set.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class InvoiceEanRequisitionSortInfo
{
    public required InvoiceEanRequisitionSortProperty Property { get; set; }
    public required SortDirection SortDirection { get; set; }
}
