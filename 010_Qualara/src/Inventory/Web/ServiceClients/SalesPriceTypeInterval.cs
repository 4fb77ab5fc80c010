using System;
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents the whole sales price type interval.
	/// </summary>
	[DebuggerDisplay("SalesPriceTypeInterval Id={Id}")]
	public class SalesPriceTypeInterval {
		/// <summary>
		/// Gets or sets the start date.
		/// </summary>
		public DateTimeOffset From { get; set; }

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Gets or sets the end date.
		/// </summary>
		public DateTimeOffset? To { get; set; }
	}
}
