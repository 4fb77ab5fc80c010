/*
 * Holds the message and email subject used as a sales order's OnDoneMessage, an optional sent
 * time, and a flag to skip it.
 */
using System;
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("SalesOrderCommunicationSettings Id={Id}")]
public class SalesOrderCommunicationSettings {
	public string? EmailSubject {
		get;
		set;
	}

	public int Id {
		get;
		set;
	}
	public string? Message {
		get;
		set;
	}
	public SalesOrder? SalesOrder {
		get;
		set;
	}
	public DateTimeOffset? SentAt {
		get;
		set;
	}
	public bool ShouldSkip {
		get;
		set;
	}
}
