/*
 * One page of logical printers with an overall count that may be null. Entries starts as an empty
 * list.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Reports.Web.ServiceClients
{
	public class LogicalPrinterPageResult : IPageResult<LogicalPrinter>
	{
		public IList<LogicalPrinter> Entries { get; set; }
		public int? OverallEntryCount { get; set; }

		public LogicalPrinterPageResult()
		{
			Entries = [];
		}
	}
}
