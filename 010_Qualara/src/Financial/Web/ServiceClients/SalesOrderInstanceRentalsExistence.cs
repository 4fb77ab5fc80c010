/*
 * Wraps a single flag reporting whether matching instance rentals exist.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class SalesOrderInstanceRentalsExistence {
	public bool Exist {
		get;
		set;
	}
}
