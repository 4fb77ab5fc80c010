/*
 * Pairs one claim sort property with a sort direction. Both must be set in an object initializer.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class SalesOrderClaimSortInfo {
	public required SalesOrderClaimSortProperty Property {
		get;
		set;
	}
	public required SortDirection SortDirection {
		get;
		set;
	}
}
