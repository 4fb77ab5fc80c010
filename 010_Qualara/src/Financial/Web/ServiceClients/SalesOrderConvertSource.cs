/*
 * Records the entity a sales order was converted from, by type name, id and identifier, with a
 * reference back to the order.
 */
using System.Diagnostics;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients;


[DebuggerDisplay("SalesOrderConvertSource Id={Id}")]
public class SalesOrderConvertSource {
	public int EntityId {
		get;
		set;
	}
	public string? EntityIdentifier {
		get;
		set;
	} = null!;
	public string? EntityType {
		get;
		set;
	}
	public int Id {
		get;
		set;
	}
	public SalesOrder SalesOrder {
		get;
		set;
	}
}
