/*
 * Command with no members that repopulates the report generation queue.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Reports.Web.ServiceClients
{
	public class RepopulateReportGenerationQueueCommand : ICommand
	{
	}
}
