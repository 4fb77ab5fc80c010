/*
 * Tracks a claim on one sales order item and its optional match to a purchase invoice item. It
 * holds claim and booking states, the claimed quantity, an optional supplier, and trace records
 * for matching, closing and deletion. Each navigation object has a matching id property, and
 * nothing here links the two.
 */
using System.Diagnostics;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("SalesOrderClaim Id={Id}")]
public class SalesOrderClaim {
	public SalesOrderClaimBookingState? BookingState {
		get;
		set;
	}
	public NullableTraceInfo? ClosedInfo {
		get;
		set;
	}
	public ModificationInfo CreatedInfo {
		get;
		set;
	}
	public NullableTraceInfo? DeleteInfo {
		get;
		set;
	}

	public int Id {
		get;
		set;
	}

	public string? ItemDisplayName {
		get;
		set;
	}
	public NullableTraceInfo? MatchedInfo {
		get;
		set;
	}
	public PurchaseInvoice? PurchaseInvoice {
		get;
		set;
	}
	public int? PurchaseInvoiceId {
		get;
		set;
	}

	public PurchaseInvoiceItem? PurchaseInvoiceItem {
		get;
		set;
	}
	public int? PurchaseInvoiceItemId {
		get;
		set;
	}
	public int? PurchaseInvoiceItemInvoiceId {
		get;
		set;
	}

	public decimal Quantity {
		get;
		set;
	}

	public SalesOrder SalesOrder {
		get;
		set;
	}
	/// <summary>
	/// Only the two ids are required in initializers. The SalesOrder and SalesOrderItem objects may
	/// stay unset, so code reading a claim should rely on the ids.
	/// </summary>
	public required int SalesOrderId {
		get;
		set;
	}
	public SalesOrderItem? SalesOrderItem {
		get;
		set;
	}
	public required int SalesOrderItemId {
		get;
		set;
	}

	public int? SalesOrderItemOrderId {
		get;
		set;
	}

	public SalesOrderClaimState State {
		get;
		set;
	}
	public int? SupplierActorId {
		get;
		set;
	}
	public ModificationInfo UpdatedInfo {
		get;
		set;
	}
}
