/*
 * Blocking contract for product supplement sets, shaped like the relation-type contract: create,
 * delete and update return CreateResult, DeleteResultCode and Unit, and there are single, paged
 * and system-name uniqueness reads. It has no get-all read. It adds a usage read and a lookup of
 * sets for an inventory item.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients {
	public interface IProductSupplementSetApiServiceClient {
		[MustUseReturnValue]
		Response<CreateResult> CreateProductSupplementSet(CreateProductSupplementSetCommand command);

		[MustUseReturnValue]
		Response<DeleteResultCode> DeleteProductSupplementSet(DeleteProductSupplementSetCommand command);

		[MustUseReturnValue]
		Response<GetResult<ProductSupplementSet>> GetProductSupplementSet(GetProductSupplementSetRequest request);

		[MustUseReturnValue]
		Response<ProductSupplementSetPagedResult> GetProductSupplementSetPage(GetProductSupplementSetPageRequest request);

		[MustUseReturnValue]
		Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ProductSupplementSetUsageKind>>> GetProductSupplementSetUsage(GetProductSupplementSetUsageRequest request);

		[MustUseReturnValue]
		Response<GetSupplementSetsForInventoryItemResult> GetSupplementSetsForInventoryItem(GetSupplementSetsForInventoryItemRequest request);

		[MustUseReturnValue]
		Response<bool> IsProductSupplementSetSystemNameUnique(IsProductSupplementSetSystemNameUniqueRequest request);

		[MustUseReturnValue]
		Response<Unit> UpdateProductSupplementSet(UpdateProductSupplementSetCommand command);
	}
}
