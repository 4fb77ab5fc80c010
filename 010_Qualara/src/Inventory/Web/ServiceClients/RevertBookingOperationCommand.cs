using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a revert booking operation command
	/// </summary>
	public class RevertBookingOperationCommand : ICommand {
		/// <summary>
		/// Gets or sets the booking operation identifier
		/// </summary>
		public required int BookingOperationId { get; set; }
	}
}
