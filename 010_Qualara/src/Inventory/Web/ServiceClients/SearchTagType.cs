using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a lightweight model of search tag type.
	/// </summary>
	[DebuggerDisplay("SearchTagType Id={Id}")]
	public class SearchTagType {
		/// <summary>
		/// Gets or sets the display name.
		/// </summary>
		public string DisplayName { get; set; }

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether it's a tag for brands.
		/// </summary>
		public bool IsBrand { get; set; }

		/// <summary>
		/// Gets or sets a flag indicating that this tag is part of the web presentation.
		/// </summary>
		public bool IsWeb { get; set; }

		/// <summary>
		/// Gets or sets the stock organizational unit identifier.
		/// </summary>
		public int? StockOrganizationalUnitId { get; set; }
	}
}
