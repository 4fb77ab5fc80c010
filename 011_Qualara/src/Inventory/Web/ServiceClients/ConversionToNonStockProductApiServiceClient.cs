using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;


namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// ConversionToNonStockProduct web service client.
    /// </summary>
    internal class ConversionToNonStockProductApiServiceClient :
        WebClient<IConversionToNonStockProductApiServiceAsyncClient>,
        IConversionToNonStockProductApiServiceAsyncClient, IConversionToNonStockProductApiServiceClient
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Qualara.Inventory.Web.ServiceClients.ConversionToNonStockProductApiServiceClient" /> class.
        /// </summary>
        /// <param name="config">The WebClientConfiguration contains the configuration for this Web client.</param>
        /// <param name="log">The log.</param>
        /// <param name="httpSender">The HttpSender.</param>
        public ConversionToNonStockProductApiServiceClient(WebClientConfiguration config,
            ILog<ConversionToNonStockProductApiServiceClient> log, IHttpSender httpSender) :
            base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service returns this instance, so callers of the async client interface reach the same
        /// methods and the same sender as the sync interface.
        /// </summary>
        public override IConversionToNonStockProductApiServiceAsyncClient Service => this;


        #region Public methods (async & sync)

        /// <summary>
        /// Gets the convert to non stock product requisitions.
        /// </summary>
        /// <param name="request">The api request.</param>
        public Task<Response<IList<ConvertToNonStockProductRequisition>>> GetConvertToNonStockProductRequisitionsAsync(
            GetConvertToNonStockProductRequisitionsRequest request)
        {
            // The async form has no try/catch, so a failure surfaces through the returned task and
            // is not logged here; only the sync form writes a warning.
            return _httpSender.PostAsync<Response<IList<ConvertToNonStockProductRequisition>>>(request, "inventory",
                "conversionToNonStockProduct", "getConvertToNonStockProductRequisitions");
        }

        /// <summary>
        /// Gets the convert to non stock product requisitions.
        /// </summary>
        /// <param name="request">The api request.</param>
        public Response<IList<ConvertToNonStockProductRequisition>> GetConvertToNonStockProductRequisitions(
            GetConvertToNonStockProductRequisitionsRequest request)
        {
            // The sync call logs the full exception text at warning level and then rethrows it
            // unchanged, so callers still see the original exception and stack.
            try
            {
                // Both forms post to the same route,
                // inventory/conversionToNonStockProduct/getConvertToNonStockProductRequisitions; a
                // fetch is sent as a POST with the request as body.
                return _httpSender.Post<Response<IList<ConvertToNonStockProductRequisition>>>(request, "inventory",
                    "conversionToNonStockProduct", "getConvertToNonStockProductRequisitions");
            }
            catch (System.Exception ex)
            {
                // ex.ToString() includes the type, message, inner exceptions and stack trace, not
                // just the message.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion
    }
}
