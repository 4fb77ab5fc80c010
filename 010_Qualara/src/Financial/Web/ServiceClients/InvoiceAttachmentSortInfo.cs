/*
 * Single sort key for invoice attachment queries; property and direction are both required.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class InvoiceAttachmentSortInfo
{
	public required InvoiceAttachmentSortProperty Property { get; set; }

	public required SortDirection SortDirection { get; set; }
}
