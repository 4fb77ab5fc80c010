using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents filter for serial number.
	/// </summary>
	public class SerialNumberFilter {
		/// <summary>
		/// Gets or sets the kind of serial number filter to apply.
		/// </summary>
		/// <value>
		/// The kind.
		/// Valid values:
		/// "all" or empty = return all product instances;
		/// "only_empty" = return only product instances with empty serial number;
		/// "greater_than" = returns only product instances greater than <see cref="Pattern"/>.
		/// </value>
		public SerialNumberFilterKind Kind { get; set; }

		/// <summary>
		/// Gets or sets the pattern to apply (applies only when <see cref="Kind"/> is set to <see cref="SerialNumberFilterKind.GreaterThan"/>).
		/// </summary>
		public Optional<string> Pattern { get; set; }
	}
}
