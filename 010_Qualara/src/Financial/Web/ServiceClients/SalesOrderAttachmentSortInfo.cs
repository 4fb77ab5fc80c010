/*
 * Pairs one attachment sort property with a sort direction. Both must be set in an object
 * initializer.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class SalesOrderAttachmentSortInfo {
	public required SalesOrderAttachmentSortProperty Property {
		get;
		set;
	}
	public required SortDirection SortDirection {
		get;
		set;
	}
}
