/*
 * Request for the reports of the tag with the given id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetReportsByTagRequest : IRequest
	{
		public required int TagId { get; set; }
	}
}
