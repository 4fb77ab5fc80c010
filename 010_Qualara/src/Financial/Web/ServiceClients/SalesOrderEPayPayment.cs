/*
 * Holds one payment record for a sales order: the authorized amount, a long transaction id, the
 * payment state, and creation and update audit info.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("SalesOrderEPayPayment Id={Id}")]
public class SalesOrderEPayPayment {
	public decimal AuthorizedAmount {
		get;
		set;
	}

	public ModificationInfo CreatedInfo {
		get;
		set;
	}

	public long EPayTransactionId
	{
		get;
		set;
	}
	public int Id {
		get;
		set;
	}
	public SalesOrderEPayPaymentStateKind State {
		get;
		set;
	}

	public ModificationInfo UpdatedInfo {
		get;
		set;
	}
}
