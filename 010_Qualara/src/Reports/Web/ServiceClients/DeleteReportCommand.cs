/*
 * Command that deletes one report, named by the required EntityId, with no typed result.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Reports.Web.ServiceClients
{
	public class DeleteReportCommand : ICommand
	{
		public required int EntityId { get; set; }
	}
}
