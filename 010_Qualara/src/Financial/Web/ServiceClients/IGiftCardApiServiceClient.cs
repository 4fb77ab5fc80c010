/*
 * Declares the synchronous gift card client contract. Each operation takes one command or request
 * object and returns a Response wrapper around its result, so a failure and a result reach the
 * caller through the same return value. Operations that change state return result codes or result
 * objects. Single lookups return GetResult<GiftCard>, and batch lookups return lists keyed by the
 * value the caller asked for. Every member is marked MustUseReturnValue.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Qualara.Financial.Web.ServiceClients
{
	public interface IGiftCardApiServiceClient
	{
		#region Client methods
		/// <summary>
		/// The single registration returns a bare int in its Response, while the batch
		/// RegisterGiftCards below returns a dedicated RegisterGiftCardsResult, so the two are
		/// handled differently by callers.
		/// </summary>
		[MustUseReturnValue] Response<int> RegisterGiftCard(RegisterGiftCardCommand command);
		[MustUseReturnValue] Response<RegisterGiftCardsResult> RegisterGiftCards(RegisterGiftCardsCommand command);
		[MustUseReturnValue] Response<UpdateGiftCardAmountsResult> UpdateGiftCardAmounts(UpdateGiftCardAmountsCommand command);
		[MustUseReturnValue] Response<DeleteGiftCardResultCode> DeleteGiftCard(DeleteGiftCardCommand command);
		[MustUseReturnValue] Response<DiscardGiftCardResult> DiscardGiftCard(DiscardGiftCardCommand command);
		[MustUseReturnValue] Response<DiscardGiftCardWithdrawResultCode> DiscardGiftCardWithdraw(DiscardGiftCardWithdrawCommand command);
		[MustUseReturnValue] Response<GetResult<GiftCard>> GetGiftCard(GetGiftCardRequest request);
		[MustUseReturnValue] Response<GetResult<GiftCard>> GetGiftCardByIdentifier(GetGiftCardByIdentifierRequest request);
		[MustUseReturnValue] Response<GetResult<GiftCard>> GetGiftCardByProductInstanceId(GetGiftCardByProductInstanceIdRequest request);
		[MustUseReturnValue] Response<GiftCardPagedResult> GetGiftCardPage(GetGiftCardPageRequest request);
		/// <summary>
		/// Each GiftCard in a batch lookup is paired with the key it was requested by: an int id
		/// here, a string web code in GetGiftCardsByWebCodes. This lets a caller match results to
		/// the keys it sent.
		/// </summary>
		[MustUseReturnValue] Response<List<KeyedResult<int, GiftCard>>> GetGiftCardsByIds(GetGiftCardsByIdsRequest request);
		/// <summary>
		/// Unlike the neighbouring batch lookups, this one returns ResponseList rather than
		/// Response&lt;List&lt;...&gt;&gt;, so callers read its items through that type instead of
		/// through a wrapped List.
		/// </summary>
		[MustUseReturnValue] ResponseList<KeyedResult<int, GiftCard>> GetGiftCardsByProductInstanceIds(GetGiftCardsByProductInstanceIdsRequest request);
		[MustUseReturnValue] Response<List<KeyedResult<string, GiftCard>>> GetGiftCardsByWebCodes(GetGiftCardsByWebCodesRequest request);
		[MustUseReturnValue] Response<bool> IsGiftCardFeatureAllowed(IsGiftCardFeatureAllowedRequest request);
		[MustUseReturnValue] Response<List<GiftCard>> LookupGiftCards(LookupGiftCardsRequest request);
		[MustUseReturnValue] Response<MarkGiftCardSoldResultCode> MarkGiftCardSold(MarkGiftCardSoldCommand command);
		[MustUseReturnValue] Response<CreateGiftCardWithdrawResult> CreateGiftCardWithdraw(CreateGiftCardWithdrawCommand command);
		[MustUseReturnValue] Response<UndoGiftCardDiscardingResult> UndoGiftCardDiscarding(UndoGiftCardDiscardingCommand command);
		[MustUseReturnValue] Response<SetGiftCardWebCodesResult> SetGiftCardWebCodes(SetGiftCardWebCodesCommand command);
		#endregion
	}
}
