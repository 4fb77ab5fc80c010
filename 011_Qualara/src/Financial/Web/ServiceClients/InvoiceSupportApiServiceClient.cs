/*
 * Client for the single invoice-support operation, which sets an invoice's payment identifier; it
 * is offered as both a blocking and an async call. Both variants POST the command through
 * IHttpSender to "financial", "invoiceSupport", "setInvoicePaymentIdentifier".
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients
{
    internal class InvoiceSupportApiServiceClient : WebClient<IInvoiceSupportApiServiceAsyncClient>, IInvoiceSupportApiServiceAsyncClient, IInvoiceSupportApiServiceClient
    {
        public InvoiceSupportApiServiceClient(WebClientConfiguration config, ILog<InvoiceSupportApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override IInvoiceSupportApiServiceAsyncClient Service => this;

        public Task<Response<Unit>> SetInvoicePaymentIdentifierAsync(SetInvoicePaymentIdentifierCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "invoiceSupport", "setInvoicePaymentIdentifier");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// The blocking call logs any exception as a warning and then rethrows it unchanged. The
        /// caller still has to handle the failure; the log entry is only a record.
        /// </summary>
        public Response<Unit> SetInvoicePaymentIdentifier(SetInvoicePaymentIdentifierCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "invoiceSupport", "setInvoicePaymentIdentifier");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }
    }
}
