using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a command that removes all reserves of an appendix (that should be fairly small amount).
	/// </summary>
	public class RevokeAllReservesCommand : ICommandWithResult<Unit> {
		/// <summary>
		/// Gets or sets the appendix identifier.
		/// </summary>
		public required int AppendixId { get; set; }
	}
}
