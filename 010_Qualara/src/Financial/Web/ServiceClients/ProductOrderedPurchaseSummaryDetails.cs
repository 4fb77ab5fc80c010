namespace Qualara.Financial.Web.ServiceClients
{

	/// <summary>
	/// Product ordered purchase quantity details for a specific purchase order.
	/// </summary>
	public class ProductOrderedPurchaseSummaryDetails
	{
		/// <summary>
		/// Quantity already delivered.
		/// </summary>
		public decimal DeliveredQuantity { get; set; }

		/// <summary>
		/// Quantity already invoiced.
		/// </summary>
		public decimal InvoicedQuantity { get; set; }

		/// <summary>
		/// Ordered quantity.
		/// </summary>
		public decimal OrderedQuantity { get; set; }

		/// <summary>
		/// Purchase order identifier.
		/// </summary>
		public string? PurchaseOrderIdentifier { get; set; }

	}

}
