/*
 * Blocking label draft calls that create, read one or all, update, clear and delete drafts. The
 * reads take requests and the rest take commands, and the async client mirrors each signature.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.Attributes;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;

	public interface ILabelDraftApiServiceClient
	{
		[MustUseReturnValue]
		Response<Unit> ClearLabelDraft(ClearLabelDraftCommand command);

		[MustUseReturnValue]
		Response<int> CreateLabelDraft(CreateLabelDraftCommand command);

		/// <summary>
		/// Deletion reports a DeleteResultCode rather than Unit, unlike clear and update.
		/// </summary>
		[MustUseReturnValue]
		Response<DeleteResultCode> DeleteLabelDraft(DeleteLabelDraftCommand command);

		[MustUseReturnValue]
		Response<System.Collections.Generic.List<LabelDraftInfo>> GetAllLabelDrafts(GetAllLabelDraftsRequest request);

		[MustUseReturnValue]
		Response<GetResult<LabelDraft>> GetLabelDraft(GetLabelDraftRequest request);

		[MustUseReturnValue]
		Response<Unit> UpdateLabelDraft(UpdateLabelDraftCommand command);
	}
}
