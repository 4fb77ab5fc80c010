/*
 * Report metadata: display and system names, report file models, and the system names of its tags.
 */
using System.Collections.Generic;

namespace Qualara.Reports.Web.ServiceClients
{
	public class MetadataReport
	{
		public string DisplayName { get; set; }
		public IReadOnlyList<ReportFileModel> ReportFiles { get; set; }
		public string SystemName { get; set; }
		public IReadOnlyList<string> TagSystemNames { get; set; }
	}
}
