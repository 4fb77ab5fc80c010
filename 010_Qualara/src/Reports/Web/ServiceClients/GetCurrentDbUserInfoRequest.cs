/*
 * Request with no members for the current database user's information.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetCurrentDbUserInfoRequest : IRequest
	{
	}
}
