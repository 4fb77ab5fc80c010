/*
 * Blocking contract for product-location operations: create, delete and update each take a command
 * object, every read takes a request object, and each result comes back in a Response or
 * ResponseList wrapper. Single-entity reads wrap their value in GetResult, the page query returns
 * a dedicated page result, and set queries return lists.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients {
	public interface IProductLocationApiServiceClient {
		[MustUseReturnValue]
		Response<int> CreateProductLocation(CreateProductLocationCommand command);

		[MustUseReturnValue]
		Response<DeleteResultCode> DeleteProductLocation(DeleteProductLocationCommand command);

		[MustUseReturnValue]
		Response<GetResult<ProductLocation>> GetDefaultProductLocationOfOu(GetDefaultProductLocationOfOuRequest request);

		[MustUseReturnValue]
		Response<GetResult<ProductLocation>> GetDefaultProductLocationOfStockOu(GetDefaultProductLocationOfStockOuRequest request);

		[MustUseReturnValue]
		ResponseList<OrganizationalUnitToDefaultLocation> GetDefaultProductLocations(GetDefaultProductLocationsRequest request);

		[MustUseReturnValue]
		Response<GetResult<ProductLocation>> GetProductLocation(GetProductLocationRequest request);

		[MustUseReturnValue]
		Response<GetProductLocationPageResult> GetProductLocationPage(GetProductLocationPageRequest request);

		[MustUseReturnValue]
		ResponseList<KeyedResult<int, ProductLocation>> GetProductLocations(GetProductLocationsRequest request);

		[MustUseReturnValue]
		ResponseList<ProductLocation> GetProductLocationsByOrganizationalUnitIds(GetProductLocationsByOrganizationalUnitIdsRequest request);

		[MustUseReturnValue]
		Response<GetResult<int>> GetProductLocationsCount(GetProductLocationsCountRequest request);

		[MustUseReturnValue]
		Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ProductLocationUsageKind>>> GetProductLocationUsage(GetProductLocationUsageRequest request);

		[MustUseReturnValue]
		Response<System.Collections.Generic.List<ProductLocation>> LookupProductLocations(LookupProductLocationsRequest request);

		[MustUseReturnValue]
		Response<System.Collections.Generic.IList<ProductLocationLookupResultItem>> LookupProductLocationsWithAvailability(LookupProductLocationsWithAvailabilityRequest request);

		[MustUseReturnValue]
		Response<Unit> UpdateProductLocation(UpdateProductLocationCommand command);
	}
}
