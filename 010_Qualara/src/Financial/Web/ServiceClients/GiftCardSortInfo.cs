/*
 * Single sort key for gift card queries; both parts required.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class GiftCardSortInfo
{
	public required GiftCardSortProperty Property { get; set; }

	public required SortDirection SortDirection { get; set; }
}
