/*
 * Async twin of the non-stock appendix client, adding Task-returning forms of its five reads with
 * identical requests and payloads. The result shapes differ. Lookup by ids gives an int-keyed
 * read-only list, and lookup by sources gives an IList keyed by InventoryAppendixSourceModel.
 * Related appendixes come in a GetListResult and paging in NonStockAppendixPageResult.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.Attributes;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;

	public interface INonStockAppendixApiServiceAsyncClient : INonStockAppendixApiServiceClient
	{
		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<System.Collections.Generic.IReadOnlyList<KeyedResult<int, NonStockAppendix>>>> GetNonStockAppendicesByIdsAsync(GetNonStockAppendicesByIdsRequest request);

		/// <summary>
		/// The single appendix read wraps its result in GetResult.
		/// </summary>
		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<GetResult<NonStockAppendix>>> GetNonStockAppendixAsync(GetNonStockAppendixRequest request);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<System.Collections.Generic.IList<KeyedResult<InventoryAppendixSourceModel, NonStockAppendix>>>> GetNonStockAppendixesBySourcesAsync(GetNonStockAppendixesBySourcesRequest request);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<GetListResult<NonStockAppendix>>> GetNonStockAppendixesRelatedToStockAppendixesAsync(GetNonStockAppendixesRelatedToStockAppendixesRequest request);
		
		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<NonStockAppendixPageResult>> GetNonStockAppendixPageAsync(GetNonStockAppendixPageRequest request);
	}
}
