/*
 * Single sort key for incoming EAN requisition queries; property and direction are both required.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class IncomingEanRequisitionSortInfo
{
	public required IncomingEanRequisitionSortProperty Property { get; set; }

	public required SortDirection SortDirection { get; set; }
}
