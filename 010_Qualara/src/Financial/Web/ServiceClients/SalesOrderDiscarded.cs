/*
 * A message reporting a discarded sales order. It carries the order id, event type, sender module,
 * tenant, creation time and serialized message id.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Financial.Web.ServiceClients;

public class SalesOrderDiscarded : IMessage, IPolymorphicModel {
	public DateTimeOffset CreatedAt {
		get;
		set;
	}

	public string EventType {
		get;
		set;
	}

	public int SaleOrderId {
		get;
		set;
	}

	public string SenderModule {
		get;
		set;
	}

	public int SerializedMessageId {
		get;
		set;
	}

	public TenantDescriptor Tenant {
		get;
		set;
	}
}
