/*
 * Command to create a report from its names, file models, tag ids and model updates. Every member
 * is required, so each one must be set when the command is built.
 */
using Qualara.Core.Contract.Api.Commands;
using System.Collections.Generic;

namespace Qualara.Reports.Web.ServiceClients
{
	public class CreateReportCommand : ICommand
	{
		public required string DisplayName { get; set; }
		public required IList<IModelUpdateContract<Report>> ModelUpdates { get; set; }
		public required IReadOnlyList<ReportFileModel> ReportFiles { get; set; }
		public required string SystemName { get; set; }
		public required IReadOnlyList<int> TagIds { get; set; }
	}
}
