/*
 * An update targeting SalesPriceType that names one override rule id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveSalesPriceTypeOverrideRuleModelUpdate : IModelUpdateContract<SalesPriceType>
	{
		// Prop update
		public required int OverrideRuleId { get; init; }
	}
}
