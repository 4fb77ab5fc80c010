using System;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a request model that contains dates interval and a global entity identifier.
	/// </summary>
	public class RevenueEntryRequestModel {
		/// <summary>
		/// Gets or sets a global identifier of an entry.
		/// </summary>
		public Guid GlobalId { get; set; }

		/// <summary>
		/// Gets or sets an end date of an interval.
		/// </summary>
		public DateTimeOffset IntervalEnd { get; set; }

		/// <summary>
		/// Gets or sets a start date of an interval.
		/// </summary>
		public DateTimeOffset IntervalStart { get; set; }
	}
}
