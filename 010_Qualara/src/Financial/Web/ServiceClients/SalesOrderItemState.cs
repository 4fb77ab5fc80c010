/*
 * Describes a sales order item state by system name and optional display name. It has flags for
 * blocking, for blocking invoicing, and for allowing partial invoicing.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("SalesOrderItemState Id={Id}")]
public class SalesOrderItemState {
	public string? DisplayName {
		get;
		set;
	} = null!;

	public int Id {
		get;
		set;
	}
	public bool IsBlocker {
		get;
		set;
	}
	public bool IsPartlyInvoicingPossible {
		get;
		set;
	}

	public bool ShouldBlockInvoicing {
		get;
		set;
	}
	/// <summary>
	/// Starts null despite its non-nullable type, so it must be set before use.
	/// </summary>
	public string SystemName {
		get;
		set;
	} = null!;
}
