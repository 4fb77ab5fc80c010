namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Defines reference to an item in desktop backend. 
/// Interpretation of reference is kind depending. 
/// Currently only references to sales order items are supported.
/// </summary>
public class SalesOrderItemStrictReference {
	/// <summary>
	/// Gets or sets the identifier of the sales order that item belongs to. 
	/// </summary>
	public int SalesOrderId {
		get;
		set;
	}

	/// <summary>
	/// Gets or sets the identifier/number of the sales order that item belongs to. 
	/// </summary>
	public string? SalesOrderIdentifier {
		get;
		set;
	}
	/// <summary>
	/// Gets or sets the id of the sales order item.
	/// </summary>
	public int SalesOrderItemId {
		get;
		set;
	}
}
