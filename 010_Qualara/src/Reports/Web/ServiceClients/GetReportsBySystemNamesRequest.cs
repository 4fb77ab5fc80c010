/*
 * Request for the reports whose system names are listed.
 */
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetReportsBySystemNamesRequest : IRequest
	{
		public required IList<string> SystemNames { get; set; }
	}
}
