/*
 * Declares the blocking stock appendix client calls, each taking one command or request object and
 * returning a Response or, for entry infos, a ResponseList. Appendices can be read singly, read by
 * appendix number, paged, described in bulk by appendix numbers and checked for booking state.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface IStockAppendiciesApiServiceClient
    {
        [MustUseReturnValue]
        Response<IList<KeyedResult<int, bool>>> CheckStockAppendixesAutomaticBookingFailed(CheckStockAppendixesAutomaticBookingFailedRequest request);

        [MustUseReturnValue]
        Response<IList<KeyedResult<int, bool>>> CheckStockAppendixesBooked(CheckStockAppendixesBookedRequest request);

        [MustUseReturnValue]
        Response<StockAppendixCreateResult> CreateStockAppendix(CreateStockAppendixCommand command);

        [MustUseReturnValue]
        Response<GetResult<StockAppendix>> GetStockAppendix(GetStockAppendixRequest request);

        [MustUseReturnValue]
        Response<GetResult<StockAppendix>> GetStockAppendixByAppendixNo(GetStockAppendixByAppendixNoRequest request);

        /// <summary>
        /// Each KeyedResult pairs an int key with a StockAppendixDescriptor, so callers read
        /// descriptors by key.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<KeyedResult<int, StockAppendixDescriptor>>> GetStockAppendixDescriptorsByAppendixNumbers(
            GetStockAppendixDescriptorsByAppendixNumbersRequest request);

        [MustUseReturnValue]
        ResponseList<KeyedResult<int, List<StockEntryInfo>>> GetStockAppendixInfos(GetStockAppendixInfosRequest request);

        [MustUseReturnValue]
        Response<StockAppendixPageResult> GetStockAppendixPage(GetStockAppendixPageRequest request);

        /// <summary>
        /// Both updates return the payload-free Unit, and the source identifier is changed through
        /// its own command, separate from the general update.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> UpdateStockAppendix(UpdateStockAppendixCommand command);

        [MustUseReturnValue]
        Response<Unit> UpdateStockAppendixSourceIdentifier(UpdateStockAppendixSourceIdentifierCommand command);
    }
}
