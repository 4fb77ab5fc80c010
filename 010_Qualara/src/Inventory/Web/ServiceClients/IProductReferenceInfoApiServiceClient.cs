/*
 * Blocking contract with a single paged read of product reference info, returning
 * ProductReferenceInfoPageResult inside a Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Inventory.Web.ServiceClients {
	public interface IProductReferenceInfoApiServiceClient {
		[MustUseReturnValue]
		Response<ProductReferenceInfoPageResult> GetProductReferenceInfoPage(GetProductReferenceInfoPageRequest request);
	}
}
