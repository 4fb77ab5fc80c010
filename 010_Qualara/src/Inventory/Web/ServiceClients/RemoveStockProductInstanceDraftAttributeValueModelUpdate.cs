/*
 * An update targeting StockProductInstanceDraft that names one product attribute id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveStockProductInstanceDraftAttributeValueModelUpdate : IModelUpdateContract<StockProductInstanceDraft>
	{
		// Prop update
		public required int ProductAttributeId { get; init; }
	}
}
