/*
 * Thin HTTP clients for the financial gift-card and gift-card-type endpoints. Each operation is
 * offered twice: once as a method that returns a Task and once as a blocking method. Both forms
 * pass the caller's request or command object unchanged to the injected IHttpSender, along with
 * three route segments: "financial", the controller ("giftCard" or "giftCardType") and the
 * operation name. Neither class declares fields of its own; _httpSender and _log belong to the
 * WebClient base, which receives them through each constructor. The blocking methods log any
 * exception as a warning and rethrow it, while the Task-returning ones hand back the sender's task
 * without logging.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

// ReSharper disable CheckNamespace

namespace Qualara.Financial.Web.ServiceClients
{
    // ReSharper disable once InconsistentNaming
    internal class GiftCardApiServiceClient : WebClient<IGiftCardApiServiceAsyncClient>, IGiftCardApiServiceAsyncClient, IGiftCardApiServiceClient
    {
        /// <summary>
        /// Hands the configuration, logger and sender to the WebClient base without checking them.
        /// Every method below reaches the sender and logger only through the inherited _httpSender
        /// and _log.
        /// </summary>
        public GiftCardApiServiceClient(WebClientConfiguration config, ILog<GiftCardApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returning this means that anyone reading Service gets this same object, typed as the
        /// async interface. They therefore see only the Task-returning methods unless they cast to
        /// the blocking interface.
        /// </summary>
        public override IGiftCardApiServiceAsyncClient Service
        {
            get { return this; }
        }


        /// <summary>
        /// The sender's task is returned directly rather than awaited, so this method has no
        /// try/catch. Failures are not logged here; they reach the caller when it awaits the task,
        /// or at the call itself if PostAsync throws before returning a task.
        /// </summary>
        public Task<Response<CreateGiftCardWithdrawResult>> CreateGiftCardWithdrawAsync(CreateGiftCardWithdrawCommand command)
        {
            var ret = _httpSender.PostAsync<Response<CreateGiftCardWithdrawResult>>(command, "financial", "giftCard", "createGiftCardWithdraw");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking twin of CreateGiftCardWithdrawAsync. It must keep the same three route
        /// segments, or the two forms of one operation would reach different endpoints.
        /// </summary>
        public Response<CreateGiftCardWithdrawResult> CreateGiftCardWithdraw(CreateGiftCardWithdrawCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateGiftCardWithdrawResult>>(command, "financial", "giftCard", "createGiftCardWithdraw");
            }
            catch (Exception e)
            {
                // ToString includes the exception type, message, stack trace and any inner
                // exceptions, so the warning carries the full failure text.
                _log.Warn(e.ToString());
                // A bare throw keeps the original stack trace, whereas throw e would restart it
                // here. The caller still receives the exception, so this log entry does not
                // replace handling further up.
                throw;
            }
        }
            

        /// <summary>
        /// Routed to deleteGiftCard. The sender is asked for
        /// Response&lt;DeleteGiftCardResultCode&gt;, a result code rather than a result class, so
        /// this type parameter must match what that endpoint sends back.
        /// </summary>
        public Task<Response<DeleteGiftCardResultCode>> DeleteGiftCardAsync(DeleteGiftCardCommand command)
        {
            var ret = _httpSender.PostAsync<Response<DeleteGiftCardResultCode>>(command, "financial", "giftCard", "deleteGiftCard");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Same log-and-rethrow wrapper as CreateGiftCardWithdraw; only the command type, result
        /// type and last route segment differ.
        /// </summary>
        public Response<DeleteGiftCardResultCode> DeleteGiftCard(DeleteGiftCardCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteGiftCardResultCode>>(command, "financial", "giftCard", "deleteGiftCard");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
            

        /// <summary>
        /// Discarding and UndoGiftCardDiscardingAsync further down are separate endpoints. This
        /// client tracks nothing between calls, so any pairing of discard and undo is left to the
        /// caller.
        /// </summary>
        public Task<Response<DiscardGiftCardResult>> DiscardGiftCardAsync(DiscardGiftCardCommand command)
        {
            var ret = _httpSender.PostAsync<Response<DiscardGiftCardResult>>(command, "financial", "giftCard", "discardGiftCard");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of discardGiftCard; an exception is logged once here and then rethrown.
        /// </summary>
        public Response<DiscardGiftCardResult> DiscardGiftCard(DiscardGiftCardCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DiscardGiftCardResult>>(command, "financial", "giftCard", "discardGiftCard");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
            

        /// <summary>
        /// Targets discardGiftCardWithdraw, a different operation from discardGiftCard even though
        /// both use the giftCard controller segment.
        /// </summary>
        public Task<Response<DiscardGiftCardWithdrawResultCode>> DiscardGiftCardWithdrawAsync(DiscardGiftCardWithdrawCommand command)
        {
            var ret = _httpSender.PostAsync<Response<DiscardGiftCardWithdrawResultCode>>(command, "financial", "giftCard", "discardGiftCardWithdraw");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of discardGiftCardWithdraw, wrapped in the same catch, warn and rethrow
        /// pattern.
        /// </summary>
        public Response<DiscardGiftCardWithdrawResultCode> DiscardGiftCardWithdraw(DiscardGiftCardWithdrawCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DiscardGiftCardWithdrawResultCode>>(command, "financial", "giftCard", "discardGiftCardWithdraw");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
            

        /// <summary>
        /// Queries also go out through PostAsync with the request object as the body, exactly like
        /// the commands. Nothing in this class switches reads to a different HTTP method.
        /// </summary>
        public Task<Response<GetResult<GiftCard>>> GetGiftCardAsync(GetGiftCardRequest request)
        {
            var ret = _httpSender.PostAsync<Response<GetResult<GiftCard>>>(request, "financial", "giftCard", "getGiftCard");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of getGiftCard; the catch logs and rethrows, so callers never receive a
        /// null in place of an error from this layer.
        /// </summary>
        public Response<GetResult<GiftCard>> GetGiftCard(GetGiftCardRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<GiftCard>>>(request, "financial", "giftCard", "getGiftCard");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
            

        /// <summary>
        /// getGiftCard, getGiftCardByIdentifier and getGiftCardByProductInstanceId all return
        /// Response&lt;GetResult&lt;GiftCard&gt;&gt;. Only the request type and operation name tell
        /// them apart, so a request paired with the wrong route string would still compile.
        /// </summary>
        public Task<Response<GetResult<GiftCard>>> GetGiftCardByIdentifierAsync(GetGiftCardByIdentifierRequest request)
        {
            var ret = _httpSender.PostAsync<Response<GetResult<GiftCard>>>(request, "financial", "giftCard", "getGiftCardByIdentifier");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of getGiftCardByIdentifier, same wrapper as the other blocking calls.
        /// </summary>
        public Response<GetResult<GiftCard>> GetGiftCardByIdentifier(GetGiftCardByIdentifierRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<GiftCard>>>(request, "financial", "giftCard", "getGiftCardByIdentifier");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
            

        /// <summary>
        /// Third single-card lookup, keyed by product instance; the route string must stay
        /// getGiftCardByProductInstanceId for both forms.
        /// </summary>
        public Task<Response<GetResult<GiftCard>>> GetGiftCardByProductInstanceIdAsync(GetGiftCardByProductInstanceIdRequest request)
        {
            var ret = _httpSender.PostAsync<Response<GetResult<GiftCard>>>(request, "financial", "giftCard", "getGiftCardByProductInstanceId");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of getGiftCardByProductInstanceId.
        /// </summary>
        public Response<GetResult<GiftCard>> GetGiftCardByProductInstanceId(GetGiftCardByProductInstanceIdRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<GiftCard>>>(request, "financial", "giftCard", "getGiftCardByProductInstanceId");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
            

        /// <summary>
        /// Paging parameters travel inside GetGiftCardPageRequest, and the page comes back as
        /// GiftCardPagedResult; no paging logic runs on this side.
        /// </summary>
        public Task<Response<GiftCardPagedResult>> GetGiftCardPageAsync(GetGiftCardPageRequest request)
        {
            var ret = _httpSender.PostAsync<Response<GiftCardPagedResult>>(request, "financial", "giftCard", "getGiftCardPage");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of getGiftCardPage.
        /// </summary>
        public Response<GiftCardPagedResult> GetGiftCardPage(GetGiftCardPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GiftCardPagedResult>>(request, "financial", "giftCard", "getGiftCardPage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
            

        /// <summary>
        /// Batch lookup whose list entries are KeyedResult&lt;int,GiftCard&gt;, so each entry
        /// carries an int key alongside its card.
        /// </summary>
        public Task<Response<List<KeyedResult<int,GiftCard>>>> GetGiftCardsByIdsAsync(GetGiftCardsByIdsRequest request)
        {
            var ret = _httpSender.PostAsync<Response<List<KeyedResult<int,GiftCard>>>>(request, "financial", "giftCard", "getGiftCardsByIds");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of getGiftCardsByIds, returning the same nested
        /// Response&lt;List&lt;...&gt;&gt; type as its async twin.
        /// </summary>
        public Response<List<KeyedResult<int,GiftCard>>> GetGiftCardsByIds(GetGiftCardsByIdsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<KeyedResult<int,GiftCard>>>>(request, "financial", "giftCard", "getGiftCardsByIds");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
            

        /// <summary>
        /// Unlike GetGiftCardsByIdsAsync, this batch endpoint is read as ResponseList rather than
        /// Response&lt;List&lt;...&gt;&gt;. Callers moving between the two lookups must handle the
        /// different wrapper types.
        /// </summary>
        public Task<ResponseList<KeyedResult<int,GiftCard>>> GetGiftCardsByProductInstanceIdsAsync(GetGiftCardsByProductInstanceIdsRequest request)
        {
            var ret = _httpSender.PostAsync<ResponseList<KeyedResult<int,GiftCard>>>(request, "financial", "giftCard", "getGiftCardsByProductInstanceIds");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of getGiftCardsByProductInstanceIds; it keeps the ResponseList wrapper of
        /// its async twin.
        /// </summary>
        public ResponseList<KeyedResult<int,GiftCard>> GetGiftCardsByProductInstanceIds(GetGiftCardsByProductInstanceIdsRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<KeyedResult<int,GiftCard>>>(request, "financial", "giftCard", "getGiftCardsByProductInstanceIds");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
            

        /// <summary>
        /// Same list-of-keyed-results shape as GetGiftCardsByIdsAsync, but the key type is string
        /// instead of int.
        /// </summary>
        public Task<Response<List<KeyedResult<string,GiftCard>>>> GetGiftCardsByWebCodesAsync(GetGiftCardsByWebCodesRequest request)
        {
            var ret = _httpSender.PostAsync<Response<List<KeyedResult<string,GiftCard>>>>(request, "financial", "giftCard", "getGiftCardsByWebCodes");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of getGiftCardsByWebCodes.
        /// </summary>
        public Response<List<KeyedResult<string,GiftCard>>> GetGiftCardsByWebCodes(GetGiftCardsByWebCodesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<KeyedResult<string,GiftCard>>>>(request, "financial", "giftCard", "getGiftCardsByWebCodes");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
            

        /// <summary>
        /// The flag is whatever isGiftCardFeatureAllowed answers. Nothing here caches it, so every
        /// call is a fresh round trip through the sender.
        /// </summary>
        public Task<Response<bool>> IsGiftCardFeatureAllowedAsync(IsGiftCardFeatureAllowedRequest request)
        {
            var ret = _httpSender.PostAsync<Response<bool>>(request, "financial", "giftCard", "isGiftCardFeatureAllowed");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of isGiftCardFeatureAllowed; a transport failure surfaces as a rethrown
        /// exception, never as a false value.
        /// </summary>
        public Response<bool> IsGiftCardFeatureAllowed(IsGiftCardFeatureAllowedRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "financial", "giftCard", "isGiftCardFeatureAllowed");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
            

        /// <summary>
        /// Returns plain GiftCard entries with no keys, unlike the ById, ByProductInstanceId and
        /// ByWebCode batch calls above.
        /// </summary>
        public Task<Response<List<GiftCard>>> LookupGiftCardsAsync(LookupGiftCardsRequest request)
        {
            var ret = _httpSender.PostAsync<Response<List<GiftCard>>>(request, "financial", "giftCard", "lookupGiftCards");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of lookupGiftCards.
        /// </summary>
        public Response<List<GiftCard>> LookupGiftCards(LookupGiftCardsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<GiftCard>>>(request, "financial", "giftCard", "lookupGiftCards");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
            

        /// <summary>
        /// The outcome comes back as MarkGiftCardSoldResultCode inside the Response; this layer
        /// passes it through without inspecting it.
        /// </summary>
        public Task<Response<MarkGiftCardSoldResultCode>> MarkGiftCardSoldAsync(MarkGiftCardSoldCommand command)
        {
            var ret = _httpSender.PostAsync<Response<MarkGiftCardSoldResultCode>>(command, "financial", "giftCard", "markGiftCardSold");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of markGiftCardSold.
        /// </summary>
        public Response<MarkGiftCardSoldResultCode> MarkGiftCardSold(MarkGiftCardSoldCommand command)
        {
            try
            {
                return _httpSender.Post<Response<MarkGiftCardSoldResultCode>>(command, "financial", "giftCard", "markGiftCardSold");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
            

        /// <summary>
        /// Single registration yields Response&lt;int&gt;; the integer is passed to the caller
        /// exactly as the sender returns it.
        /// </summary>
        public Task<Response<int>> RegisterGiftCardAsync(RegisterGiftCardCommand command)
        {
            var ret = _httpSender.PostAsync<Response<int>>(command, "financial", "giftCard", "registerGiftCard");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of registerGiftCard.
        /// </summary>
        public Response<int> RegisterGiftCard(RegisterGiftCardCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "financial", "giftCard", "registerGiftCard");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
            

        /// <summary>
        /// Bulk counterpart of RegisterGiftCardAsync on its own route, registerGiftCards, with a
        /// result object instead of an int.
        /// </summary>
        public Task<Response<RegisterGiftCardsResult>> RegisterGiftCardsAsync(RegisterGiftCardsCommand command)
        {
            var ret = _httpSender.PostAsync<Response<RegisterGiftCardsResult>>(command, "financial", "giftCard", "registerGiftCards");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of registerGiftCards.
        /// </summary>
        public Response<RegisterGiftCardsResult> RegisterGiftCards(RegisterGiftCardsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<RegisterGiftCardsResult>>(command, "financial", "giftCard", "registerGiftCards");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
            

        /// <summary>
        /// Posts SetGiftCardWebCodesCommand to setGiftCardWebCodes and returns its result object
        /// untouched.
        /// </summary>
        public Task<Response<SetGiftCardWebCodesResult>> SetGiftCardWebCodesAsync(SetGiftCardWebCodesCommand command)
        {
            var ret = _httpSender.PostAsync<Response<SetGiftCardWebCodesResult>>(command, "financial", "giftCard", "setGiftCardWebCodes");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of setGiftCardWebCodes.
        /// </summary>
        public Response<SetGiftCardWebCodesResult> SetGiftCardWebCodes(SetGiftCardWebCodesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<SetGiftCardWebCodesResult>>(command, "financial", "giftCard", "setGiftCardWebCodes");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
            

        /// <summary>
        /// Reverses a discard through its own endpoint; see DiscardGiftCardAsync.
        /// </summary>
        public Task<Response<UndoGiftCardDiscardingResult>> UndoGiftCardDiscardingAsync(UndoGiftCardDiscardingCommand command)
        {
            var ret = _httpSender.PostAsync<Response<UndoGiftCardDiscardingResult>>(command, "financial", "giftCard", "undoGiftCardDiscarding");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of undoGiftCardDiscarding.
        /// </summary>
        public Response<UndoGiftCardDiscardingResult> UndoGiftCardDiscarding(UndoGiftCardDiscardingCommand command)
        {
            try
            {
                return _httpSender.Post<Response<UndoGiftCardDiscardingResult>>(command, "financial", "giftCard", "undoGiftCardDiscarding");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
            

        /// <summary>
        /// Last gift-card operation; amounts are carried entirely in the command, and no arithmetic
        /// or checks happen on this side.
        /// </summary>
        public Task<Response<UpdateGiftCardAmountsResult>> UpdateGiftCardAmountsAsync(UpdateGiftCardAmountsCommand command)
        {
            var ret = _httpSender.PostAsync<Response<UpdateGiftCardAmountsResult>>(command, "financial", "giftCard", "updateGiftCardAmounts");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of updateGiftCardAmounts, with the same warn-and-rethrow handling.
        /// </summary>
        public Response<UpdateGiftCardAmountsResult> UpdateGiftCardAmounts(UpdateGiftCardAmountsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<UpdateGiftCardAmountsResult>>(command, "financial", "giftCard", "updateGiftCardAmounts");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }

    // ReSharper disable once InconsistentNaming
    internal class GiftCardTypeApiServiceClient : WebClient<IGiftCardTypeApiServiceAsyncClient>, IGiftCardTypeApiServiceAsyncClient, IGiftCardTypeApiServiceClient
    {
        /// <summary>
        /// Mirrors the GiftCardApiServiceClient constructor. The two clients declare no shared
        /// fields, so each one uses only the sender and logger injected into it.
        /// </summary>
        public GiftCardTypeApiServiceClient(WebClientConfiguration config, ILog<GiftCardTypeApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// As in the gift-card client, Service hands out this instance typed as
        /// IGiftCardTypeApiServiceAsyncClient.
        /// </summary>
        public override IGiftCardTypeApiServiceAsyncClient Service
        {
            get { return this; }
        }


        /// <summary>
        /// Every route in this class uses the giftCardType controller segment instead of giftCard;
        /// creation returns Response&lt;int&gt;.
        /// </summary>
        public Task<Response<int>> CreateGiftCardTypeAsync(CreateGiftCardTypeCommand command)
        {
            var ret = _httpSender.PostAsync<Response<int>>(command, "financial", "giftCardType", "createGiftCardType");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of createGiftCardType; any exception is written to this class's logger and
        /// then rethrown.
        /// </summary>
        public Response<int> CreateGiftCardType(CreateGiftCardTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "financial", "giftCardType", "createGiftCardType");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
            

        /// <summary>
        /// Deletion returns a DeleteGiftCardTypeResult object, whereas deleting a gift card returns
        /// a result code.
        /// </summary>
        public Task<Response<DeleteGiftCardTypeResult>> DeleteGiftCardTypeAsync(DeleteGiftCardTypeCommand command)
        {
            var ret = _httpSender.PostAsync<Response<DeleteGiftCardTypeResult>>(command, "financial", "giftCardType", "deleteGiftCardType");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of deleteGiftCardType.
        /// </summary>
        public Response<DeleteGiftCardTypeResult> DeleteGiftCardType(DeleteGiftCardTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteGiftCardTypeResult>>(command, "financial", "giftCardType", "deleteGiftCardType");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
            

        /// <summary>
        /// Single lookup wrapped in GetResult, the same shape the gift-card client uses for
        /// GiftCard.
        /// </summary>
        public Task<Response<GetResult<GiftCardType>>> GetGiftCardTypeAsync(GetGiftCardTypeRequest request)
        {
            var ret = _httpSender.PostAsync<Response<GetResult<GiftCardType>>>(request, "financial", "giftCardType", "getGiftCardType");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of getGiftCardType.
        /// </summary>
        public Response<GetResult<GiftCardType>> GetGiftCardType(GetGiftCardTypeRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<GiftCardType>>>(request, "financial", "giftCardType", "getGiftCardType");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
            

        /// <summary>
        /// The list of types is read as ResponseList&lt;GiftCardType&gt; rather than
        /// Response&lt;List&lt;...&gt;&gt;, matching GetGiftCardsByProductInstanceIdsAsync rather
        /// than the other batch calls.
        /// </summary>
        public Task<ResponseList<GiftCardType>> GetGiftCardTypesAsync(GetGiftCardTypesRequest request)
        {
            var ret = _httpSender.PostAsync<ResponseList<GiftCardType>>(request, "financial", "giftCardType", "getGiftCardTypes");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of getGiftCardTypes, keeping the ResponseList wrapper.
        /// </summary>
        public ResponseList<GiftCardType> GetGiftCardTypes(GetGiftCardTypesRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<GiftCardType>>(request, "financial", "giftCardType", "getGiftCardTypes");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
            

        /// <summary>
        /// Update returns Response&lt;Unit&gt;; unlike the other commands here, it is given no
        /// result type beyond the Response wrapper.
        /// </summary>
        public Task<Response<Unit>> UpdateGiftCardTypeAsync(UpdateGiftCardTypeCommand command)
        {
            var ret = _httpSender.PostAsync<Response<Unit>>(command, "financial", "giftCardType", "updateGiftCardType");
            ret.ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Blocking form of updateGiftCardType, the last of this client's warn-and-rethrow
        /// wrappers.
        /// </summary>
        public Response<Unit> UpdateGiftCardType(UpdateGiftCardTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "giftCardType", "updateGiftCardType");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
