/*
 * A command identifying a product instance and a sales order by their ids, both required.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveProductInstanceRelatedSalesOrderCommand : ICommand
	{
		public required int InstanceId { get; init; }
		public required int SalesOrderId { get; init; }
	}
}
