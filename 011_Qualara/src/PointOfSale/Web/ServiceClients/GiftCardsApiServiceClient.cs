/*
 * Calls the point-of-sale gift card endpoints over HTTP, giving each operation both a blocking
 * form and a task-returning form. The class derives from WebClient over the async interface and
 * also implements the sync interface, so one instance serves callers of either contract. Every
 * method passes its command to the shared IHttpSender together with the segments pos, giftCards
 * and the operation name, and returns the typed Response as the sender gives it. Only the blocking
 * forms log: they record a warning with the full exception text and rethrow.
 */
using QualaraGiftCardsApi = Qualara.PointOfSale.Web.ServiceClients.IGiftCardsApiServiceClient;
using QualaraGiftCardsApiAsync = Qualara.PointOfSale.Web.ServiceClients.IGiftCardsApiServiceAsyncClient;

using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    internal class GiftCardsApiServiceClient : WebClient<QualaraGiftCardsApiAsync>, QualaraGiftCardsApiAsync, QualaraGiftCardsApi
    {
        /// <summary>
        /// Does no work of its own; the base class receives the configuration, logger and sender,
        /// and the methods below reach the last two as _httpSender and _log.
        /// </summary>
        public GiftCardsApiServiceClient(Qualara.Core.Contract.WebClient.WebClientConfiguration config, ILog<GiftCardsApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override QualaraGiftCardsApiAsync Service
        {
            get
            {
                return this;
            }
        }

        public Task<Response<CancelSaleGiftCardPaymentResultCode>> CancelSaleGiftCardPaymentAsync(CancelSaleGiftCardPaymentCommand command)
        {
            // This method has no try/catch, so a failed request is not logged by this class and
            // goes straight to the caller.
            var result = _httpSender.PostAsync<Response<CancelSaleGiftCardPaymentResultCode>>(command, "pos", "giftCards", "cancelSaleGiftCardPayment");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<CancelSaleGiftCardPaymentResultCode> CancelSaleGiftCardPayment(CancelSaleGiftCardPaymentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CancelSaleGiftCardPaymentResultCode>>(command, "pos", "giftCards", "cancelSaleGiftCardPayment");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<CreateSaleGiftCardPaymentResultCode>> CreateSaleGiftCardPaymentAsync(CreateSaleGiftCardPaymentCommand command)
        {
            var result = _httpSender.PostAsync<Response<CreateSaleGiftCardPaymentResultCode>>(command, "pos", "giftCards", "createSaleGiftCardPayment");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<CreateSaleGiftCardPaymentResultCode> CreateSaleGiftCardPayment(CreateSaleGiftCardPaymentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateSaleGiftCardPaymentResultCode>>(command, "pos", "giftCards", "createSaleGiftCardPayment");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
