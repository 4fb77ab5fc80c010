using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a response model with a list of revenue entries.
	/// </summary>
	public class RevenueEntriesResult {
		/// <summary>
		/// Gets or sets a list of revenue entries result.
		/// </summary>
		public IList<RevenueEntry> RevenueEntries { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="RevenueEntriesResult"/> class.
		/// </summary>
		public RevenueEntriesResult() {
			// Start with an empty list so a response with no revenue entries can be enumerated
			// without a null check.
			RevenueEntries = new List<RevenueEntry>();
		}
	}
}
