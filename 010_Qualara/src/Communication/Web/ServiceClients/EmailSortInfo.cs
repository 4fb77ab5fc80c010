/*
 * One sort key for email pages: a property and a direction.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Communication.Web.ServiceClients;

public class EmailSortInfo
{
	public required EmailSortProperty Property { get; set; }

	public required SortDirection SortDirection { get; set; }
}
