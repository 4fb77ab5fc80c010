/*
 * Blocking contract for product suppliers. Create, delete, update and the two main-supplier
 * markers take commands, reads take requests, and every mutation except create returns Unit.
 * Prices for a product and for a product variant are read separately, each as GetResult<decimal>.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients {
	public interface IProductSupplierApiServiceClient {
		[MustUseReturnValue]
		Response<int> CreateProductSupplier(CreateProductSupplierCommand command);

		[MustUseReturnValue]
		Response<Unit> DeleteProductSupplier(DeleteProductSupplierCommand command);

		[MustUseReturnValue]
		Response<System.Collections.Generic.List<ProductSupplier>> GetAllProductSuppliers(GetAllProductSuppliersRequest request);

		[MustUseReturnValue]
		Response<GetResult<ProductSupplier>> GetProductSupplier(GetProductSupplierRequest request);

		[MustUseReturnValue]
		Response<GetResult<decimal>> GetProductSupplierPrice(GetProductSupplierPriceRequest request);

		[MustUseReturnValue]
		Response<System.Collections.Generic.List<ProductSupplier>> GetProductSuppliers(GetProductSuppliersRequest request);

		[MustUseReturnValue]
		Response<System.Collections.Generic.IList<KeyedResult<string, System.Collections.Generic.List<ProductSupplierByIdentifierResultItem>>>> GetProductSuppliersByIdentifiers(GetProductSuppliersByIdentifiersRequest request);

		[MustUseReturnValue]
		Response<GetResult<decimal>> GetProductVariantSupplierPrice(GetProductVariantSupplierPriceRequest request);

		[MustUseReturnValue]
		Response<Unit> MarkProductSupplierAsMain(MarkProductSupplierAsMainCommand command);

		[MustUseReturnValue]
		Response<Unit> MarkProductSupplierAsNotMain(MarkProductSupplierAsNotMainCommand command);

		[MustUseReturnValue]
		Response<Unit> UpdateProductSupplier(UpdateProductSupplierCommand command);
	}
}
