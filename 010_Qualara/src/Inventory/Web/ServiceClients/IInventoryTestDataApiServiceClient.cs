/*
 * Exposes one blocking command for test products whose Response carries Unit, so no data value is
 * returned.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.Attributes;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;

	public interface IInventoryTestDataApiServiceClient
	{
		[MustUseReturnValue]
		Response<Unit> SetDefaultSupplerForTestProducts(SetDefaultSupplerForTestProductsCommand command);
	}
}
