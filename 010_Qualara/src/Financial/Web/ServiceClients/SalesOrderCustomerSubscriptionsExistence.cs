/*
 * Wraps a single flag reporting whether matching customer subscriptions exist.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class SalesOrderCustomerSubscriptionsExistence {
	public bool Exist {
		get;
		set;
	}
}
