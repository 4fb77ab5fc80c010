using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a command that revokes reserves.
	/// </summary>
	public class RevokeReservesCommand : ICommandWithResult<Unit> {
		/// <summary>
		/// Gets or sets the appendix identifier.
		/// </summary>
		public required int AppendixId { get; set; }

		/// <summary>
		/// Gets or sets the sources of a revoke reserve (the set must have no duplicates,
		/// otherwise exception is thrown).
		/// </summary>
		public required List<RevokeReserveSource> Sources { get; set; }
	}
}
