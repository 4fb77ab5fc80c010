/*
 * Holds a communication kind with an optional email address and an optional phone number.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class SalesOrderCommunicationInfo {
	public string? Email {
		get;
		set;
	}
	public SalesOrderCommunicationKind Kind {
		get;
		set;
	}

	public string? Phone {
		get;
		set;
	}
}
