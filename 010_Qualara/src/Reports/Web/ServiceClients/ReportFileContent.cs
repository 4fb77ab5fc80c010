/*
 * Holds a report file's compressed content as Base64 text, together with its id.
 */
using System.Diagnostics;

namespace Qualara.Reports.Web.ServiceClients
{
	[DebuggerDisplay("ReportFileContent Id={Id}")]
	public class ReportFileContent 
	{
		public string CompressedContentBase64 { get; set; }
		public int Id { get; set; }
	}
}
