/*
 * Blocking contract with two yes-or-no checks on product search state, one on full-text catalog
 * population and one on pending update requisitions, each returning Response<bool>.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Inventory.Web.ServiceClients {
	public interface IProductSearchApiServiceClient {
		[MustUseReturnValue]
		Response<bool> CheckFulltextCatalogPopulationStatusIdle(CheckFulltextCatalogPopulationStatusIdleRequest request);

		[MustUseReturnValue]
		Response<bool> CheckPendingUpdateProductSearchRequisitionsExists(CheckPendingUpdateProductSearchRequisitionsExistsRequest request);
	}
}
