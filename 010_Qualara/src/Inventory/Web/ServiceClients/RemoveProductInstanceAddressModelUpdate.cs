/*
 * An update contract for ProductInstanceModel that declares no members at all.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveProductInstanceAddressModelUpdate : IModelUpdateContract<ProductInstanceModel>
	{
	}
}
