using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a command that resets stock setup override data.
	/// </summary>
	public class ResetStockSetupOverrideCommand : ICommandWithResult<Unit> {
		/// <summary>
		/// Gets or sets the organizational unit identifier.
		/// </summary>
		public required int OrganizationalUnitId { get; set; }
	}
}
