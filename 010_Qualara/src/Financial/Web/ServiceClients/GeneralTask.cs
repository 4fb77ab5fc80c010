/*
 * Links a task by its required TaskId, with an order position and optional creation and update
 * audit info; the debugger shows its Id.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients
{
	[DebuggerDisplay("GeneralTask Id={Id}")]
	public class GeneralTask
	{
		public Core.Contract.Api.Audit.ModificationInfo? CreatedInfo { get; set; }

		public int Id { get; set; }

		public int Order { get; set; }

		public required int TaskId { get; set; }

		public Core.Contract.Api.Audit.ModificationInfo? UpdatedInfo { get; set; }
	}
}
