using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a command that sets financial dates of inventory appendixes.
	/// </summary>
	public class SetInventoryAppendixesFinancialDateCommand : ICommandWithResult<Unit> {
		/// <summary>
		/// Gets or sets the collection of appendixes' models related to selected invoices for processing.
		/// </summary>
		public required IList<InventoryAppendixFinancialDateModel> Appendixes { get; set; }
	}
}
