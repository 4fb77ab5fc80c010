/*
 * One file of a report, linked by ReportId. It holds the file name, an optional culture and
 * format, its content, its parameters, and creation and update info. Parameters starts as an empty
 * list.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Reports.Web.ServiceClients
{
	[DebuggerDisplay("ReportFile Id={Id}")]
	public class ReportFile 
	{
		public ModificationInfo CreatedInfo { get; set; }
		public string? CultureName { get; set; }
		public ReportFileContent FileContent { get; set; }
		public string FileName { get; set; }
		public int Id { get; set; }
		public IList<ReportFileParameter> Parameters { get; set; }
		public ReportFormat? ReportFormat { get; set; }
		public int ReportId { get; set; }
		public ModificationInfo UpdatedInfo { get; set; }

		public ReportFile()
		{
			Parameters = [];
		}
	}
}
