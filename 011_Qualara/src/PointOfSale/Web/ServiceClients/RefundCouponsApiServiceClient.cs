/*
 * Calls the point-of-sale refund coupon endpoints over HTTP, giving each operation both a blocking
 * form and a task-returning form. The class derives from WebClient over the async interface and
 * also implements the sync interface, and Service returns the instance itself, so both contracts
 * share one object and one sender. Each method hands its command to IHttpSender with the segments
 * pos, refundCoupons and the operation name. The blocking forms catch any exception, log it as a
 * warning and rethrow it. The async forms return the sender's task without logging.
 */
using QualaraRefundCouponsApi = Qualara.PointOfSale.Web.ServiceClients.IRefundCouponsApiServiceClient;
using QualaraRefundCouponsApiAsync = Qualara.PointOfSale.Web.ServiceClients.IRefundCouponsApiServiceAsyncClient;

using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    internal class RefundCouponsApiServiceClient : WebClient<QualaraRefundCouponsApiAsync>, QualaraRefundCouponsApiAsync, QualaraRefundCouponsApi
    {
        public RefundCouponsApiServiceClient(Qualara.Core.Contract.WebClient.WebClientConfiguration config, ILog<RefundCouponsApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override QualaraRefundCouponsApiAsync Service
        {
            get
            {
                return this;
            }
        }

        public Task<Response<CancelSaleRefundCouponPaymentResultCode>> CancelSaleRefundCouponPaymentAsync(CancelSaleRefundCouponPaymentCommand command)
        {
            var result = _httpSender.PostAsync<Response<CancelSaleRefundCouponPaymentResultCode>>(command, "pos", "refundCoupons", "cancelSaleRefundCouponPayment");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<CancelSaleRefundCouponPaymentResultCode> CancelSaleRefundCouponPayment(CancelSaleRefundCouponPaymentCommand command)
        {
            try
            {
                // Uses the same three segments as the async cancel above, so both contracts reach
                // one endpoint; changing a segment in only one of the pair would split them.
                return _httpSender.Post<Response<CancelSaleRefundCouponPaymentResultCode>>(command, "pos", "refundCoupons", "cancelSaleRefundCouponPayment");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<CreateRefundCouponPaymentResultCode>> CreateSaleRefundCouponPaymentAsync(CreateSaleRefundCouponPaymentCommand command)
        {
            // The result type is CreateRefundCouponPaymentResultCode, while the command and the
            // operation carry Sale in their names. The sync form uses the same result type, so the
            // two forms stay interchangeable.
            var result = _httpSender.PostAsync<Response<CreateRefundCouponPaymentResultCode>>(command, "pos", "refundCoupons", "createSaleRefundCouponPayment");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<CreateRefundCouponPaymentResultCode> CreateSaleRefundCouponPayment(CreateSaleRefundCouponPaymentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateRefundCouponPaymentResultCode>>(command, "pos", "refundCoupons", "createSaleRefundCouponPayment");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
