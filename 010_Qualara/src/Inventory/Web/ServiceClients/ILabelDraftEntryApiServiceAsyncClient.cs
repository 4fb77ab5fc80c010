/*
 * Adds Task-returning versions of the seven label draft entry calls to the synchronous client it
 * extends, each with the same argument and Response payload. Two calls add entries in bulk, from
 * items or from return sales, while CreateLabelDraftEntryAsync adds one entry and returns an int.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.Attributes;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;

	public interface ILabelDraftEntryApiServiceAsyncClient : ILabelDraftEntryApiServiceClient
	{
		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<Unit>> AddItemsToLabelDraftAsync(AddItemsToLabelDraftCommand command);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<Unit>> AddToLabelDraftFromReturnSalesAsync(AddToLabelDraftFromReturnSalesCommand command);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<int>> CreateLabelDraftEntryAsync(CreateLabelDraftEntryCommand command);

		/// <summary>
		/// Entries come back as an IList, whereas the single read wraps one LabelDraftEntry in
		/// GetResult.
		/// </summary>
		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<System.Collections.Generic.IList<LabelDraftEntry>>> GetLabelDraftEntriesAsync(GetLabelDraftEntriesRequest request);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<GetResult<LabelDraftEntry>>> GetLabelDraftEntryAsync(GetLabelDraftEntryRequest request);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<Unit>> RemoveLabelDraftEntryAsync(RemoveLabelDraftEntryCommand command);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<Unit>> UpdateLabelDraftEntryAsync(UpdateLabelDraftEntryCommand command);
	}
}
