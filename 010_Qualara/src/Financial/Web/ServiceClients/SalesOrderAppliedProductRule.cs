/*
 * Links a sales order to one applied product rule. The rule id is required in initializers.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class SalesOrderAppliedProductRule {
	public int Id {
		get;
		set;
	}
	public int SalesOrderId {
		get;
		set;
	}
	public required int SalesOrderProductRuleId {
		get;
		set;
	}
}
