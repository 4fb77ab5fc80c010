/*
 * Blocking contract for product relation types. Create returns CreateResult, delete returns
 * DeleteResultCode and update returns Unit, each from its own command. Reads take request objects
 * and return a single item, a full list, a page or a uniqueness flag.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients {
	public interface IProductRelationTypeApiServiceClient {
		[MustUseReturnValue]
		Response<CreateResult> CreateProductRelationType(CreateProductRelationTypeCommand command);

		[MustUseReturnValue]
		Response<DeleteResultCode> DeleteProductRelationType(DeleteProductRelationTypeCommand command);

		[MustUseReturnValue]
		Response<GetListResult<ProductRelationType>> GetAllProductRelationTypes(GetAllProductRelationTypesRequest request);

		[MustUseReturnValue]
		Response<GetResult<ProductRelationType>> GetProductRelationType(GetProductRelationTypeRequest request);

		[MustUseReturnValue]
		Response<ProductRelationTypePagedResult> GetProductRelationTypePage(GetProductRelationTypePageRequest request);

		/// <summary>
		/// Unlike the other reads, this one returns a bare bool rather than a wrapped result type.
		/// </summary>
		[MustUseReturnValue]
		Response<bool> IsProductRelationTypeSystemNameUnique(IsProductRelationTypeSystemNameUniqueRequest request);

		[MustUseReturnValue]
		Response<Unit> UpdateProductRelationType(UpdateProductRelationTypeCommand command);
	}
}
