using System;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a simple model containing a stock draft entry and possibly its base entry.
	/// </summary>
	public class RevertibleStockDraftEntry {
		/// <summary>
		/// Gets or sets the category display name.
		/// </summary>
		public string CategoryDisplayName { get; set; }

		/// <summary>
		/// Gets or sets the count.
		/// </summary>
		public decimal Count { get; set; }

		/// <summary>
		/// Gets or sets the display name.
		/// </summary>
		public string DisplayName { get; set; }

		/// <summary>
		/// Gets or sets the draft display name.
		/// </summary>
		public string DraftDisplayName { get; set; }

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		public string Identifier { get; set; }

		/// <summary>
		/// Gets or sets the location display name.
		/// </summary>
		public string LocationDisplayName { get; set; }

		/// <summary>
		/// Gets or sets the organizational unit identifier.
		/// </summary>
		public int OrganizationalUnitId { get; set; }

		/// <summary>
		/// Gets or sets the product location identifier.
		/// </summary>
		public int ProductLocationId { get; set; }

		/// <summary>
		/// Gets or sets the product variant identifier.
		/// </summary>
		public int? ProductVariantId { get; set; }

		/// <summary>
		/// Gets or sets the serial number.
		/// </summary>
		public string SerialNumber { get; set; }

		/// <summary>
		/// Gets or sets the stock date.
		/// </summary>
		public DateTimeOffset StockDate { get; set; }

		/// <summary>
		/// Gets or sets the variant display name.
		/// </summary>
		public string VariantDisplayName { get; set; }
	}
}
