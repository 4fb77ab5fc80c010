/*
 * Request with no members that asks for every tag.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetAllTagsRequest : IRequest
	{
	}
}
