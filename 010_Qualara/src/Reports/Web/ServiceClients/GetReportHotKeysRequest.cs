/*
 * Request with no members that asks for report hot keys.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetReportHotKeysRequest : IRequest
	{
	}
}
