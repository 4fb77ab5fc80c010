namespace Qualara.Financial.Web.ServiceClients
{

	/// <summary>
	/// Information regarding where is an instance of a product purchased from.
	/// </summary>
	public class ProductInstancePurchaseBackInfo
	{
		/// <summary>
		/// Purchase invoice date.
		/// </summary>
		public required DateTimeOffset InvoiceDate { get; set; }

		/// <summary>
		/// Purchase invoice identifier.
		/// </summary>
		public required int InvoiceId { get; set; }

		/// <summary>
		/// Purchase invoice number.
		/// </summary>
		public required string InvoiceIdentifier { get; set; }

		/// <summary>
		/// Purchase invoice item identifier.
		/// </summary>
		public required int InvoiceItemId { get; set; }

		/// <summary>
		/// Overprice amount.
		/// </summary>
		public required decimal? OverpriceAmount { get; set; }

		/// <summary>
		/// Purchase cost price.
		/// </summary>
		public required decimal PurchaseCostPrice { get; set; }

		/// <summary>
		/// Identifier of sale entity.
		/// </summary>
		public required int? SalesOrderId { get; set; }

		/// <summary>
		/// Sale entity identifier.
		/// </summary>
		public required string? SalesOrderIdentifier { get; set; }
	}

}
