/*
 * Calls the financial service's discount calculation actions as HTTP POSTs under the segments
 * "financial" and "discountCalculation", with an asynchronous and a synchronous form of each
 * action. Both forms go through the sender inherited from WebClient. Only the synchronous form
 * logs a failure, as a warning, and it then rethrows the same exception.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.WebClient;


namespace Qualara.Financial.Web.ServiceClients
{
    internal class DiscountCalculationApiServiceClient : WebClient<IDiscountCalculationApiServiceAsyncClient>, IDiscountCalculationApiServiceAsyncClient, IDiscountCalculationApiServiceClient
    {

        public DiscountCalculationApiServiceClient(WebClientConfiguration config, ILog<DiscountCalculationApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        { }

        /// <summary>
        /// Exposes this instance itself as the asynchronous service, so no other object stands
        /// behind Service.
        /// </summary>
        public override IDiscountCalculationApiServiceAsyncClient Service { get { return this; } }

        /// <summary>
        /// Returns the sender's task without awaiting it, so an error comes back unlogged through
        /// the task or the call.
        /// </summary>
        public Task<Response<AreLimitsExceededResult>> AreLimitsExceededAsync(AreLimitsExceededRequest request)
        {
            var response = _httpSender.PostAsync<Response<AreLimitsExceededResult>>(request, "financial", "discountCalculation", "areLimitsExceeded");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Logs the full exception text at warning level and rethrows it with its stack trace
        /// intact, so callers still see the failure.
        /// </summary>
        public Response<AreLimitsExceededResult> AreLimitsExceeded(AreLimitsExceededRequest request)
        {
            try
            {
                return _httpSender.Post<Response<AreLimitsExceededResult>>(request, "financial", "discountCalculation", "areLimitsExceeded");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());

                throw;
            }
        }

        public Task<Response<DiscountCalculationResult>> GetDiscountCalculationAsync(GetDiscountCalculationRequest request)
        {
            var response = _httpSender.PostAsync<Response<DiscountCalculationResult>>(request, "financial", "discountCalculation", "getDiscountCalculation");
            response.ConfigureAwait(false);

            return response;
        }

        public Response<DiscountCalculationResult> GetDiscountCalculation(GetDiscountCalculationRequest request)
        {
            try
            {
                return _httpSender.Post<Response<DiscountCalculationResult>>(request, "financial", "discountCalculation", "getDiscountCalculation");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());

                throw;
            }
        }
    }
}
