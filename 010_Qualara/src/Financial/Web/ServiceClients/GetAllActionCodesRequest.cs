/*
 * Request for all action codes; it carries no parameters.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetAllActionCodesRequest : IRequest
	{
	}
}
