/*
 * Extends the synchronous label draft client with Task-returning versions of its six calls,
 * keeping each argument type and Response payload. Only clear and update return Unit. Creation
 * yields an int, deletion a DeleteResultCode, and the two reads return draft data.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.Attributes;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;

	public interface ILabelDraftApiServiceAsyncClient : ILabelDraftApiServiceClient
	{
		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<Unit>> ClearLabelDraftAsync(ClearLabelDraftCommand command);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<int>> CreateLabelDraftAsync(CreateLabelDraftCommand command);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<DeleteResultCode>> DeleteLabelDraftAsync(DeleteLabelDraftCommand command);

		/// <summary>
		/// Returns a concrete List of LabelDraftInfo, whereas GetLabelDraftAsync returns a
		/// different type, LabelDraft.
		/// </summary>
		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<System.Collections.Generic.List<LabelDraftInfo>>> GetAllLabelDraftsAsync(GetAllLabelDraftsRequest request);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<GetResult<LabelDraft>>> GetLabelDraftAsync(GetLabelDraftRequest request);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<Unit>> UpdateLabelDraftAsync(UpdateLabelDraftCommand command);
	}
}
