/*
 * Command that deletes one report tag by id and returns a DeleteTagResultKind outcome.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Reports.Web.ServiceClients
{
	public class DeleteReportTagCommand : ICommandWithResult<DeleteTagResultKind>
	{
		public required int TagId { get; set; }
	}
}
