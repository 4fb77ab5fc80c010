/*
 * Request for the descriptors of the report tags whose ids are listed.
 */
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetReportTagDescriptorsRequest : IRequest
	{
		public required IList<int> ReportTagIds { get; set; }
	}
}
