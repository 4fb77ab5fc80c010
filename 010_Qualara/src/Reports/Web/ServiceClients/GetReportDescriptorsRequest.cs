/*
 * Request for the descriptors of the reports whose ids are listed.
 */
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetReportDescriptorsRequest : IRequest
	{
		public required IList<int> ReportIds { get; set; }
	}
}
