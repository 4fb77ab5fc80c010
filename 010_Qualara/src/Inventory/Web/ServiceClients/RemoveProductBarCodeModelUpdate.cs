/*
 * An update targeting ProductUpdateModel that names one barcode id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveProductBarCodeModelUpdate : IModelUpdateContract<ProductUpdateModel>
	{
		// Prop update
		public required int BarCodeId { get; init; }
	}
}
