/*
 * Exposes the create-sale-from-invoice endpoint in two forms: a task-returning method and a
 * blocking method. Both post the command to the pos / posInvoice / createSaleBasedOnInvoice route
 * through the sender inherited from WebClient. Service returns the instance itself, so the base
 * WebClient serves this object as its async contract.
 */
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    internal class PosInvoiceApiServiceClient: WebClient<IPosInvoiceApiServiceAsyncClient>, IPosInvoiceApiServiceAsyncClient, IPosInvoiceApiServiceClient
    {
		public PosInvoiceApiServiceClient(WebClientConfiguration config, ILog<PosInvoiceApiServiceClient> log, IHttpSender httpSender)
			: base(config, log, httpSender)
        {
        }

        public override IPosInvoiceApiServiceAsyncClient Service => this;

        /// <summary>
        /// Создает продажу (группу накладных/чеков) по накладной
        /// </summary>
        public Task<Response<CreateSaleBasedOnInvoiceResult>> CreateSaleBasedOnInvoiceAsync(CreateSaleBasedOnInvoiceCommand command)
        {
			var _response = _httpSender.PostAsync<Response<CreateSaleBasedOnInvoiceResult>>(command, "pos", "posInvoice", "createSaleBasedOnInvoice");
			_response.ConfigureAwait(false);
			return _response;
        }

		/// <summary>
		/// Создает продажу (группу накладных/чеков) по накладной
		/// </summary>
		public Response<CreateSaleBasedOnInvoiceResult> CreateSaleBasedOnInvoice(CreateSaleBasedOnInvoiceCommand command)
        {
			try {
				return _httpSender.Post<Response<CreateSaleBasedOnInvoiceResult>>(command, "pos", "posInvoice", "createSaleBasedOnInvoice");
			}
			catch(Exception ex)  {
				// Only the blocking call logs. The exception text is written as a warning, and the
				// bare throw rethrows the same exception with its stack intact. The task variant
				// leaves errors to its caller.
				_log.Warn(ex.ToString());
				throw;
			}
		}
    }
}
