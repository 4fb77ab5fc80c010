/*
 * Extends the synchronous gift card client with Task-returning calls for card state changes:
 * registering one or many cards, marking a card sold, withdrawing from it, setting web codes,
 * updating amounts, discarding a card and undoing that, and deleting. Reads fetch a single card by
 * id, identifier or product instance id, a page, batches keyed by ids, product instance ids or web
 * codes, and a lookup. No call here returns Unit. Commands report through a result or result-code
 * type, except single registration, which returns an int.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IGiftCardApiServiceAsyncClient : IGiftCardApiServiceClient
{
    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<CreateGiftCardWithdrawResult>> CreateGiftCardWithdrawAsync(CreateGiftCardWithdrawCommand command);

    /// <summary>
    /// Deletion, discarding a withdraw, and marking a card sold return a bare result code in the
    /// Response, while the other state changes return a result object.
    /// </summary>
    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<DeleteGiftCardResultCode>> DeleteGiftCardAsync(DeleteGiftCardCommand command);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<DiscardGiftCardResult>> DiscardGiftCardAsync(DiscardGiftCardCommand command);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<DiscardGiftCardWithdrawResultCode>> DiscardGiftCardWithdrawAsync(DiscardGiftCardWithdrawCommand command);

    /// <summary>
    /// The three single-card reads differ only in the key they look up by, and each returns the
    /// card wrapped in GetResult.
    /// </summary>
    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<GetResult<GiftCard>>> GetGiftCardAsync(GetGiftCardRequest request);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<GetResult<GiftCard>>> GetGiftCardByIdentifierAsync(GetGiftCardByIdentifierRequest request);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<GetResult<GiftCard>>> GetGiftCardByProductInstanceIdAsync(GetGiftCardByProductInstanceIdRequest request);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<GiftCardPagedResult>> GetGiftCardPageAsync(GetGiftCardPageRequest request);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<List<KeyedResult<int, GiftCard>>>> GetGiftCardsByIdsAsync(GetGiftCardsByIdsRequest request);

    /// <summary>
    /// Unlike the neighbouring batch reads, this one returns a ResponseList rather than a Response
    /// wrapping a List, so callers handle a different response type here.
    /// </summary>
    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.ResponseList<KeyedResult<int, GiftCard>>> GetGiftCardsByProductInstanceIdsAsync(GetGiftCardsByProductInstanceIdsRequest request);

    /// <summary>
    /// Web code lookups key each KeyedResult by string, while the id-based and product-instance
    /// batches key by int.
    /// </summary>
    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<List<KeyedResult<string, GiftCard>>>> GetGiftCardsByWebCodesAsync(GetGiftCardsByWebCodesRequest request);

    /// <summary>
    /// The feature check is a plain bool in the Response, separate from the result codes of the
    /// other calls.
    /// </summary>
    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<bool>> IsGiftCardFeatureAllowedAsync(IsGiftCardFeatureAllowedRequest request);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<List<GiftCard>>> LookupGiftCardsAsync(LookupGiftCardsRequest request);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<MarkGiftCardSoldResultCode>> MarkGiftCardSoldAsync(MarkGiftCardSoldCommand command);

    /// <summary>
    /// Single registration returns an int inside the Response, while bulk registration below
    /// returns a RegisterGiftCardsResult instead.
    /// </summary>
    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<int>> RegisterGiftCardAsync(RegisterGiftCardCommand command);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<RegisterGiftCardsResult>> RegisterGiftCardsAsync(RegisterGiftCardsCommand command);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<SetGiftCardWebCodesResult>> SetGiftCardWebCodesAsync(SetGiftCardWebCodesCommand command);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<UndoGiftCardDiscardingResult>> UndoGiftCardDiscardingAsync(UndoGiftCardDiscardingCommand command);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<UpdateGiftCardAmountsResult>> UpdateGiftCardAmountsAsync(UpdateGiftCardAmountsCommand command);
}
