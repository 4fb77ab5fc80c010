/*
 * Declares the blocking client contract for non-stock entries and their appendices. Commands
 * delete, update, register or create, and requests read one entry or a page of entries. Each call
 * returns its outcome wrapped in a Response, and each is marked MustUseReturnValue.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

// ReSharper disable ArrangeTypeMemberModifiers
namespace Qualara.Inventory.Web.ServiceClients
{
    public interface INonStockEntryApiServiceClient
    {
        [MustUseReturnValue]
        Response<Unit> DeleteNonStockEntry(DeleteNonStockEntryCommand command);

        [MustUseReturnValue]
        Response<CreateNonStockAppendixResult> CreateNonStockAppendixWithEntries(CreateNonStockAppendixWithEntriesCommand command);

        [MustUseReturnValue]
        Response<Unit> UpdateNonStockEntry(UpdateNonStockEntryCommand command);

        [MustUseReturnValue]
        Response<GetResult<NonStockEntry>> GetNonStockEntry(GetNonStockEntryRequest request);

        [MustUseReturnValue]
        Response<NonStockEntryPagedResult> GetNonStockEntryPage(GetNonStockEntryPageRequest request);

        [MustUseReturnValue]
        Response<Unit> RegisterNonStockEntries(RegisterNonStockEntriesCommand command);

        [MustUseReturnValue]
        Response<CreateConvertedNonStockAppendicesResult> CreateConvertedNonStockAppendices(CreateConvertedNonStockAppendicesCommand command);

        /// <summary>
        /// Returns the same CreateNonStockAppendixResult as CreateNonStockAppendixWithEntries, so
        /// callers can handle both creation paths with one result type.
        /// </summary>
        [MustUseReturnValue]
        Response<CreateNonStockAppendixResult> CreateConvertedNonStockAppendixWithEntries(CreateConvertedNonStockAppendixWithEntriesCommand command);
    }
}
