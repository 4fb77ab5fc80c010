/*
 * Blocking reads of non-stock appendixes, each taking a request object and returning a Response,
 * with lookups by ids, by sources, by related stock appendixes, singly and by page. The async
 * client extends this interface and repeats every signature, so both must change together.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.Attributes;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;

	public interface INonStockAppendixApiServiceClient
	{
		[MustUseReturnValue]
		Response<System.Collections.Generic.IReadOnlyList<KeyedResult<int, NonStockAppendix>>> GetNonStockAppendicesByIds(GetNonStockAppendicesByIdsRequest request);

		[MustUseReturnValue]
		Response<GetResult<NonStockAppendix>> GetNonStockAppendix(GetNonStockAppendixRequest request);

		[MustUseReturnValue]
		Response<System.Collections.Generic.IList<KeyedResult<InventoryAppendixSourceModel, NonStockAppendix>>> GetNonStockAppendixesBySources(GetNonStockAppendixesBySourcesRequest request);

		[MustUseReturnValue]
		Response<GetListResult<NonStockAppendix>> GetNonStockAppendixesRelatedToStockAppendixes(GetNonStockAppendixesRelatedToStockAppendixesRequest request);

		[MustUseReturnValue]
		Response<NonStockAppendixPageResult> GetNonStockAppendixPage(GetNonStockAppendixPageRequest request);
	}
}
