/*
 * Sort order for expense attachments: a required property to sort by and a required direction.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class OutgoingExpenseAttachmentSortInfo
{
    public required OutgoingExpenseAttachmentSortProperty Property { get; set; }

    public required SortDirection SortDirection { get; set; }
}
