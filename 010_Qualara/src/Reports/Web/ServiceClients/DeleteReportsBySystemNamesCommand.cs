/*
 * Command that deletes the reports whose system names appear in the required list.
 */
using Qualara.Core.Contract.Api.Commands;
using System.Collections.Generic;

namespace Qualara.Reports.Web.ServiceClients
{
	public class DeleteReportsBySystemNamesCommand : ICommand
	{
		public required List<string> SystemNames { get; set; }
	}
}
