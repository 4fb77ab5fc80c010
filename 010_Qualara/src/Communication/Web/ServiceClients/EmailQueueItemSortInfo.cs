/*
 * One sort key for queue item pages: a property and a direction.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Communication.Web.ServiceClients;

public class EmailQueueItemSortInfo
{
	public required EmailQueueItemSortProperty Property { get; set; }

	public required SortDirection SortDirection { get; set; }
}
