/*
 * Records the entity a sales order was converted into, by type name, id and identifier, and the
 * order's state before conversion.
 */
using System.Diagnostics;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("SalesOrderConvertRecord Id={Id}")]
public class SalesOrderConvertRecord {
	public SalesOrderState ConvertedFromState {
		get;
		set;
	}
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
}
