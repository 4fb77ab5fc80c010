/*
 * Sets the cost price of one product in one organizational unit. All three values are required.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class UpdateProductCostPriceCommand : ICommand
	{
		public required decimal CostPrice { get; set; }

		public required int OrganizationalUnitId { get; set; }

		public required int ProductId { get; set; }
	}
}
