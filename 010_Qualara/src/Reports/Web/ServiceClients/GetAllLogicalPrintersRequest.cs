/*
 * Request with no members that asks for every logical printer.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetAllLogicalPrintersRequest : IRequest
	{
	}
}
