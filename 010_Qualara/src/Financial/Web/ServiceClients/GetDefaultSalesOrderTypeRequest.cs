/*
 * Request for the default sales order type of one organizational unit.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetDefaultSalesOrderTypeRequest : IRequest
	{
		public required int OrganizationalUnitId { get; set; }
	}
}
