/*
 * Page request for logical printers. Offset and Count are required, and IncludeOverallEntryCount
 * may be left null.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetLogicalPrinterPageRequest : IRequest, IGetEntryPageRequestBase
	{
		public required int Count { get; set; }
		public bool? IncludeOverallEntryCount { get; set; }
		public required int Offset { get; set; }
	}
}
