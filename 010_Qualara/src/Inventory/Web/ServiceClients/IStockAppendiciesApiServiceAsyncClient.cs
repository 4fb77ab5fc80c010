/*
 * Declares awaitable stock appendix calls on top of IStockAppendiciesApiServiceClient: booking
 * checks, create, single and paged reads, lookups by appendix number, entry infos and two updates.
 * Each returns a Task around the blocking twin's result type.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IStockAppendiciesApiServiceAsyncClient : IStockAppendiciesApiServiceClient
{
    /// <summary>
    /// Both booking checks return one KeyedResult per int key with a bool flag, and each answer
    /// carries its key, so results can be matched by key.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, bool>>>> CheckStockAppendixesAutomaticBookingFailedAsync(CheckStockAppendixesAutomaticBookingFailedRequest request);

    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, bool>>>> CheckStockAppendixesBookedAsync(CheckStockAppendixesBookedRequest request);

    [MustUseReturnValue]
    Task<Response<StockAppendixCreateResult>> CreateStockAppendixAsync(CreateStockAppendixCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<StockAppendix>>> GetStockAppendixAsync(GetStockAppendixRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<StockAppendix>>> GetStockAppendixByAppendixNoAsync(GetStockAppendixByAppendixNoRequest request);

    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, StockAppendixDescriptor>>>> GetStockAppendixDescriptorsByAppendixNumbersAsync(GetStockAppendixDescriptorsByAppendixNumbersRequest request);

    /// <summary>
    /// Unlike the other calls, this one returns a ResponseList whose items map an int key to a list
    /// of StockEntryInfo.
    /// </summary>
    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<int, List<StockEntryInfo>>>> GetStockAppendixInfosAsync(GetStockAppendixInfosRequest request);

    [MustUseReturnValue]
    Task<Response<StockAppendixPageResult>> GetStockAppendixPageAsync(GetStockAppendixPageRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateStockAppendixAsync(UpdateStockAppendixCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateStockAppendixSourceIdentifierAsync(UpdateStockAppendixSourceIdentifierCommand command);
}
