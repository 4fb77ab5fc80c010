using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("SalesOrderCollectedRecord Id={Id}")]
public class SalesOrderCollectedRecord {
	public ModificationInfo CreatedInfo {
		get;
		set;
	}
	public int Id {
		get;
		set;
	}

	/// <summary>
	/// Gets or sets marker that indicates the collected items have to be returned. 
	/// Null this marker indicates the collected records have been delivered.
	/// </summary>
	public NullableTraceInfo? RejectedInfo {
		get;
		set;
	}
	public SalesOrder SalesOrder {
		get;
		set;
	}
	public int SalesOrderId {
		get;
		set;
	}

	public int StockTransferOperationId {
		get;
		set;
	}
}
