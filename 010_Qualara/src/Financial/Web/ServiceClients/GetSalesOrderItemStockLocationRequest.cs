/*
 * Request for the stock location of a product in a required organizational unit, optionally
 * narrowed by instance and variant ids.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetSalesOrderItemStockLocationRequest : IRequest
	{
		public Optional<int> InstanceId { get; set; }
		public required int OrganizationalUnitId { get; set; }
		public required int ProductId { get; set; }
		public Optional<int> VariantId { get; set; }
	}
}
