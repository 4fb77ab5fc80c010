using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents an internal command that sets a default instalment plan configuration into all ordinal product instances
	/// that match the filter.
	/// </summary>
	public class SetDefaultProductInstanceInstalmentPlanCommand : ICommand {
		/// <summary>
		/// Gets or sets an identifier of instalment plan.
		/// </summary>
		public required int InstalmentPlanId { get; set; }
	}
}
