/*
 * One sort key for login audit overview pages, made of a required property and direction.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;

public class LoginAuditOverviewSortInfo
{
	public required LoginAuditOverviewProperty Property { get; set; }

	public required SortDirection SortDirection { get; set; }
}
