using System;
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("SalesOrderCustomerSubscriptionReference Id={Id}")]
public class SalesOrderCustomerSubscriptionReference {
	public int? AccountingAppendixNumber {
		get;
		set;
	}

	public string? AccountingBookingErrorMessage {
		get;
		set;
	} = null!;

	public int? AccountingDraftFlowId {
		get;
		set;
	}

	/// <summary>
	/// Gets or sets the id of the invoice at Billwerk that associates with <see cref="CustomerSubscription"/>. 
	/// </summary>
	public int? BillwerkInvoiceId {
		get;
		set;
	}

	public FinancialBillwerkInvoiceState? BillwerkInvoiceState {
		get;
		set;
	}
	public CustomerSubscription CustomerSubscription {
		get;
		set;
	}
	public DateTimeOffset From {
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
	public DateTimeOffset To {
		get;
		set;
	}
}
