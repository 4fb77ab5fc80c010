/*
 * An update targeting SalesPriceType that names one interval id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveSalesPriceTypeIntervalModelUpdate : IModelUpdateContract<SalesPriceType>
	{
		// Prop update
		public required int SalesPriceTypeIntervalId { get; init; }
	}
}
