/*
 * A report file's name and Base64 body, with tag system names. The tag list starts empty.
 */
using System.Collections.Generic;

namespace Qualara.Reports.Web.ServiceClients
{
	public class MetadataReportFileContent
	{
		public string BodyBase64 { get; set; }
		public string ReportFileName { get; set; }
		public IList<string> TagSystemNames { get; set; }
		public MetadataReportFileContent() 
		{
			TagSystemNames = new List<string>();
		}
	}
}
