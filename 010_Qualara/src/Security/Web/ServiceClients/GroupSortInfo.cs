/*
 * One sort key for group pages, made of a required property and direction.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;

public class GroupSortInfo
{
	public required GroupSortProperty Property { get; set; }

	public required SortDirection SortDirection { get; set; }
}
