/*
 * Request for all reports, with an Optional flag for including parameters.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetAllReportsRequest : IRequest
	{
		public Optional<bool> IncludeParameters { get; set; }
	}
}
