using System;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a simple model that contains instance of revenue entry.
	/// </summary>
	public class RevenueEntry {
		/// <summary>
		/// Gets or sets the DG.
		/// </summary>
		public decimal? Dg { get; set; }

		/// <summary>
		/// Gets or sets the DG or zero.
		/// </summary>
		public decimal DgOrZero { get; set; }

		/// <summary>
		/// Gets or sets a global identifier of an entry.
		/// </summary>
		public Guid GlobalId { get; set; }

		/// <summary>
		/// Gets or sets the revenue.
		/// </summary>
		public decimal? Revenue { get; set; }

		/// <summary>
		/// Gets or sets the revenue or zero.
		/// </summary>
		public decimal RevenueOrZero { get; set; }
	}
}
