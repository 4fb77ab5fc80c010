/*
 * Forwards card issuer operations to the remote accounting service over HTTP POST: single and
 * batch create, delete, single and list reads, an existence check, and update. Each operation
 * exists as an awaitable call that returns the sender's task and as a blocking call, and both send
 * the same object to the accounting service's cardIssuer controller under one action string. List
 * reads return a ResponseList of entries keyed by int rather than a plain list. The blocking forms
 * log a warning before rethrowing any exception, while the awaitable forms leave exceptions to the
 * returned task.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Serves as both the asynchronous and the blocking client, while the base class knows it only
    /// as the asynchronous interface.
    /// </summary>
    internal class CardIssuerApiServiceClient
        : WebClient<ICardIssuerApiServiceAsyncClient>, ICardIssuerApiServiceAsyncClient, ICardIssuerApiServiceClient
    {
        /// <summary>
        /// Passes configuration, logger and sender to the base unchanged; the methods below use the
        /// inherited _httpSender and _log.
        /// </summary>
        public CardIssuerApiServiceClient(WebClientConfiguration config, ILog<CardIssuerApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender) { }

        /// <summary>
        /// Returning this means calls made through the base class's Service property reach this
        /// object's methods.
        /// </summary>
        public override ICardIssuerApiServiceAsyncClient Service { get { return this; } }

        /// <summary>
        /// The action string is the camel-cased method name without Async, and it must match the
        /// one in CreateCardIssuer so both forms reach the same endpoint.
        /// </summary>
        public Task<Response<int>> CreateCardIssuerAsync(CreateCardIssuerCommand command)
        {
            var response = _httpSender.PostAsync<Response<int>>(command, "accounting", "cardIssuer", "createCardIssuer");
            response.ConfigureAwait(false);
            return response;
            }

        public Response<int> CreateCardIssuer(CreateCardIssuerCommand command)
        {
            // The warning holds the exception's full text. The bare throw that follows rethrows
            // the same exception with its original stack, so the caller still handles the sender's
            // failure.
            try
                {
                    return _httpSender.Post<Response<int>>(command, "accounting", "cardIssuer", "createCardIssuer");
                    }
            catch(Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// The batch create sends one command for many issuers and gets back a single
        /// CreateCardIssuersResult; the endpoint, not this client, decides how partial failures are
        /// reported.
        /// </summary>
        public Task<Response<CreateCardIssuersResult>> CreateCardIssuersAsync(CreateCardIssuersCommand command)
        {
            var response = _httpSender.PostAsync<Response<CreateCardIssuersResult>>(command, "accounting", "cardIssuer", "createCardIssuers");
            response.ConfigureAwait(false);
            return response;
            }

        public Response<CreateCardIssuersResult> CreateCardIssuers(CreateCardIssuersCommand command)
        {
            try
                {
                    return _httpSender.Post<Response<CreateCardIssuersResult>>(command, "accounting", "cardIssuer", "createCardIssuers");
                    }
            catch(Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// Unlike the attachment client, delete here returns a dedicated DeleteCardIssuerResult
        /// rather than a result code.
        /// </summary>
        public Task<Response<DeleteCardIssuerResult>> DeleteCardIssuerAsync(DeleteCardIssuerCommand command)
        {
            var response = _httpSender.PostAsync<Response<DeleteCardIssuerResult>>(command, "accounting", "cardIssuer", "deleteCardIssuer");
            response.ConfigureAwait(false);
            return response;
            }

        public Response<DeleteCardIssuerResult> DeleteCardIssuer(DeleteCardIssuerCommand command)
        {
            try
                {
                    return _httpSender.Post<Response<DeleteCardIssuerResult>>(command, "accounting", "cardIssuer", "deleteCardIssuer");
                    }
            catch(Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// Each entry pairs an int key with a CardIssuer inside a ResponseList, so callers read the
        /// key from the entry rather than from the issuer.
        /// </summary>
        public Task<ResponseList<KeyedResult<int, CardIssuer>>> GetAllCardIssuersAsync(GetAllCardIssuersRequest request)
        {
            var response = _httpSender.PostAsync<ResponseList<KeyedResult<int, CardIssuer>>>(request, "accounting", "cardIssuer", "getAllCardIssuers");
            response.ConfigureAwait(false);
            return response;
            }

        public ResponseList<KeyedResult<int, CardIssuer>> GetAllCardIssuers(GetAllCardIssuersRequest request)
        {
            try
                {
                    return _httpSender.Post<ResponseList<KeyedResult<int, CardIssuer>>>(request, "accounting", "cardIssuer", "getAllCardIssuers");
                    }
            catch(Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        public Task<Response<GetResult<CardIssuer>>> GetCardIssuerAsync(GetCardIssuerRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<CardIssuer>>>(request, "accounting", "cardIssuer", "getCardIssuer");
            response.ConfigureAwait(false);
            return response;
            }

        public Response<GetResult<CardIssuer>> GetCardIssuer(GetCardIssuerRequest request)
        {
            try
                {
                    return _httpSender.Post<Response<GetResult<CardIssuer>>>(request, "accounting", "cardIssuer", "getCardIssuer");
                    }
            catch(Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// Returns the CardIssuerInfo form of each issuer, keyed by int in the same way as
        /// GetAllCardIssuersAsync.
        /// </summary>
        public Task<ResponseList<KeyedResult<int, CardIssuerInfo>>> GetCardIssuerInfosAsync(GetCardIssuerInfosRequest request)
        {
            var response = _httpSender.PostAsync<ResponseList<KeyedResult<int, CardIssuerInfo>>>(request, "accounting", "cardIssuer", "getCardIssuerInfos");
            response.ConfigureAwait(false);
            return response;
            }

        public ResponseList<KeyedResult<int, CardIssuerInfo>> GetCardIssuerInfos(GetCardIssuerInfosRequest request)
        {
            try
                {
                    return _httpSender.Post<ResponseList<KeyedResult<int, CardIssuerInfo>>>(request, "accounting", "cardIssuer", "getCardIssuerInfos");
                    }
            catch(Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// The existence check is posted like every other call and yields a bool inside the
        /// envelope.
        /// </summary>
        public Task<Response<bool>> IsCardIssuerExistsAsync(IsCardIssuerExistsRequest request)
        {
            var response = _httpSender.PostAsync<Response<bool>>(request, "accounting", "cardIssuer", "isCardIssuerExists");
            response.ConfigureAwait(false);
            return response;
            }

        public Response<bool> IsCardIssuerExists(IsCardIssuerExistsRequest request)
        {
            try
                {
                    return _httpSender.Post<Response<bool>>(request, "accounting", "cardIssuer", "isCardIssuerExists");
                    }
            catch(Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// Unit as the generic argument means the update returns no value beyond the envelope's
        /// outcome.
        /// </summary>
        public Task<Response<Unit>> UpdateCardIssuerAsync(UpdateCardIssuerCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "cardIssuer", "updateCardIssuer");
            response.ConfigureAwait(false);
            return response;
            }

        public Response<Unit> UpdateCardIssuer(UpdateCardIssuerCommand command)
        {
            try
                {
                    return _httpSender.Post<Response<Unit>>(command, "accounting", "cardIssuer", "updateCardIssuer");
                    }
            catch(Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

    }
}
