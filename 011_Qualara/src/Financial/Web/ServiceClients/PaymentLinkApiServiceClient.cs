/*
 * Forwards the payment-link operations of the financial service to an IHttpSender under the names
 * "financial" and "paymentLink". These cover creating links for invoices and for sales orders,
 * reading one link's details and reading pages of links. Each operation has an Async method that
 * returns the PostAsync task directly and a blocking method that calls Post, logs any exception as
 * a warning and rethrows it. The instance returns itself as the base's Service, so one object
 * serves both interfaces it implements.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Internal, so outside the assembly it is used only through the two client interfaces it
    /// implements.
    /// </summary>
    internal class PaymentLinkApiServiceClient : WebClient<IPaymentLinkApiServiceAsyncClient>, IPaymentLinkApiServiceAsyncClient, IPaymentLinkApiServiceClient
    {
        /// <summary>
        /// All three dependencies go to the WebClient base, which is where _httpSender and _log
        /// come from.
        /// </summary>
        public PaymentLinkApiServiceClient(WebClientConfiguration config, ILog<PaymentLinkApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this because the class already implements the async interface that the base is
        /// generic over.
        /// </summary>
        public override IPaymentLinkApiServiceAsyncClient Service
        {
            get { return this; }
        }

        /// <summary>
        /// Returns the unawaited PostAsync task. Any failure surfaces when the caller awaits it,
        /// and this path does not log it.
        /// </summary>
        public Task<Response<GenerateInvoicePaymentLinkResult>> GenerateInvoicePaymentLinkAsync(GenerateInvoicePaymentLinkCommand command)
        {
            var t = _httpSender.PostAsync<Response<GenerateInvoicePaymentLinkResult>>(command, "financial", "paymentLink", "generateInvoicePaymentLink");
            t.ConfigureAwait(false);
            return t;
        }

        /// <summary>
        /// Blocking counterpart of the method above, using the same operation strings.
        /// </summary>
        public Response<GenerateInvoicePaymentLinkResult> GenerateInvoicePaymentLink(GenerateInvoicePaymentLinkCommand command)
        {
            try
            {
                return _httpSender.Post<Response<GenerateInvoicePaymentLinkResult>>(command, "financial", "paymentLink", "generateInvoicePaymentLink");
            }
            catch (Exception ex)
            {
                // The full exception text, including its stack trace and inner exceptions, is
                // logged before the rethrow, so the failure is recorded even if the caller
                // swallows it.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Sales orders use their own command and result types, but the route prefix is the same as
        /// for invoices.
        /// </summary>
        public Task<Response<GenerateSalesOrderPaymentLinkResult>> GenerateSalesOrderPaymentLinkAsync(GenerateSalesOrderPaymentLinkCommand command)
        {
            var t = _httpSender.PostAsync<Response<GenerateSalesOrderPaymentLinkResult>>(command, "financial", "paymentLink", "generateSalesOrderPaymentLink");
            t.ConfigureAwait(false);
            return t;
        }

        public Response<GenerateSalesOrderPaymentLinkResult> GenerateSalesOrderPaymentLink(GenerateSalesOrderPaymentLinkCommand command)
        {
            try
            {
                return _httpSender.Post<Response<GenerateSalesOrderPaymentLinkResult>>(command, "financial", "paymentLink", "generateSalesOrderPaymentLink");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reads details through a Post, following the same calling convention as the commands.
        /// </summary>
        public Task<Response<PaymentLinkDetailsResult>> GetPaymentLinkDetailsAsync(GetPaymentLinkDetailsRequest request)
        {
            var t = _httpSender.PostAsync<Response<PaymentLinkDetailsResult>>(request, "financial", "paymentLink", "getPaymentLinkDetails");
            t.ConfigureAwait(false);
            return t;
        }

        public Response<PaymentLinkDetailsResult> GetPaymentLinkDetails(GetPaymentLinkDetailsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<PaymentLinkDetailsResult>>(request, "financial", "paymentLink", "getPaymentLinkDetails");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Paging parameters are carried in the request object, and the page result comes back
        /// inside Response.
        /// </summary>
        public Task<Response<PaymentLinksPageResult>> GetPaymentLinksPageAsync(GetPaymentLinksPageRequest request)
        {
            var t = _httpSender.PostAsync<Response<PaymentLinksPageResult>>(request, "financial", "paymentLink", "getPaymentLinksPage");
            t.ConfigureAwait(false);
            return t;
        }

        /// <summary>
        /// Synchronous page read. A bare throw keeps the original stack trace for the caller.
        /// </summary>
        public Response<PaymentLinksPageResult> GetPaymentLinksPage(GetPaymentLinksPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<PaymentLinksPageResult>>(request, "financial", "paymentLink", "getPaymentLinksPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
