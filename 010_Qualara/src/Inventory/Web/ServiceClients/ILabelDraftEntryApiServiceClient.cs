/*
 * Blocking label draft entry calls: bulk adds from items or return sales, single creation
 * returning an int, reads of one or all entries, update and removal. Only the two reads take
 * request objects; the other five take commands.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.Attributes;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;

	public interface ILabelDraftEntryApiServiceClient
	{
		[MustUseReturnValue]
		Response<Unit> AddItemsToLabelDraft(AddItemsToLabelDraftCommand command);

		[MustUseReturnValue]
		Response<Unit> AddToLabelDraftFromReturnSales(AddToLabelDraftFromReturnSalesCommand command);

		[MustUseReturnValue]
		Response<int> CreateLabelDraftEntry(CreateLabelDraftEntryCommand command);

		[MustUseReturnValue]
		Response<System.Collections.Generic.IList<LabelDraftEntry>> GetLabelDraftEntries(GetLabelDraftEntriesRequest request);

		[MustUseReturnValue]
		Response<GetResult<LabelDraftEntry>> GetLabelDraftEntry(GetLabelDraftEntryRequest request);

		/// <summary>
		/// Removal returns Unit, unlike label draft deletion, which returns a DeleteResultCode.
		/// </summary>
		[MustUseReturnValue]
		Response<Unit> RemoveLabelDraftEntry(RemoveLabelDraftEntryCommand command);

		[MustUseReturnValue]
		Response<Unit> UpdateLabelDraftEntry(UpdateLabelDraftEntryCommand command);
	}
}
