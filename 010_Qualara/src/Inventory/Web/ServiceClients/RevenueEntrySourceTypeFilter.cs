namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a source type filter for revenue entries.
	/// </summary>
	public class RevenueEntrySourceTypeFilter {
		/// <summary>
		/// Gets or sets a value indicating whether a financial date range is required.
		/// </summary>
		public bool IsFinancialDateRequired { get; set; }

		/// <summary>
		/// Gets or sets a source entity type for filtering <see cref="SourceType"/>.
		/// </summary>
		public string SourceType { get; set; }
	}
}
