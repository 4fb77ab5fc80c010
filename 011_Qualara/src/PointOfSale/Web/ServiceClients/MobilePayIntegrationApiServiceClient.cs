/*
 * Calls the mobile pay integration operations of a remote HTTP service through IHttpSender. These
 * cover starting and cancelling a sale payment, reading payment info and reading the merchant VAT
 * number. Every call posts its argument with the route segments "pos", "mobilePayIntegration" and
 * the operation name. Each operation exists as a task-returning method and a blocking one that
 * share that route. The blocking methods log any exception's full text as a warning and rethrow it
 * unchanged, while the task methods return the sender's task without logging and leave error
 * handling to the awaiting caller.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.PointOfSale.Web.ServiceClients;
/// <summary>
/// Represents a HTTP client for accessing MobilePayIntegrationApiService service.
/// </summary>
internal class MobilePayIntegrationApiServiceClient(WebClientConfiguration config, ILog<MobilePayIntegrationApiServiceClient> log, IHttpSender httpSender) : WebClient<IMobilePayIntegrationApiServiceAsyncClient>(config, log, httpSender)
, IMobilePayIntegrationApiServiceAsyncClient
, IMobilePayIntegrationApiServiceClient
{
    #region Overrides

    /// <summary>
    /// Returns this instance, since the class itself implements the async interface the WebClient
    /// base is typed on.
    /// </summary>
    public override IMobilePayIntegrationApiServiceAsyncClient Service => this;

    #endregion

    #region IMobilePayIntegrationApiServiceAsyncClient

    public Task<Response<CancelSaleMobilePayOperationResult>> CancelSaleMobilePayOperationAsync(CancelSaleMobilePayOperationCommand command)
    {
        // The operation segment here and in CancelSaleMobilePayOperation must match exactly; a
        // mismatch would send the two forms to different endpoints.
        var postTask = _httpSender.PostAsync<Response<CancelSaleMobilePayOperationResult>>(command, "pos", "mobilePayIntegration", "cancelSaleMobilePayOperation");
        postTask.ConfigureAwait(false);
        // Returned without awaiting, so a failed request is only observed when the caller awaits
        // the task.
        return postTask;
    }

    #endregion

    #region IMobilePayIntegrationApiServiceClient

    public Response<CancelSaleMobilePayOperationResult> CancelSaleMobilePayOperation(CancelSaleMobilePayOperationCommand command)
    {
        try
        {
            return _httpSender.Post<Response<CancelSaleMobilePayOperationResult>>(command, "pos", "mobilePayIntegration", "cancelSaleMobilePayOperation");
        }
        catch (Exception exc)
        {
            // The warning records the failure before it propagates; nothing in this method
            // recovers from it.
            _log.Warn(exc.ToString());
            throw;
        }
    }

    #endregion

    #region IMobilePayIntegrationApiServiceAsyncClient

    public Task<Response<MobilePayMerchantVatNumberResult>> GetMobilePayMerchantVatNumberAsync(GetMobilePayMerchantVatNumberRequest request)
    {
        var postTask = _httpSender.PostAsync<Response<MobilePayMerchantVatNumberResult>>(request, "pos", "mobilePayIntegration", "getMobilePayMerchantVatNumber");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    #endregion

    #region IMobilePayIntegrationApiServiceClient

    public Response<MobilePayMerchantVatNumberResult> GetMobilePayMerchantVatNumber(GetMobilePayMerchantVatNumberRequest request)
    {
        try
        {
            return _httpSender.Post<Response<MobilePayMerchantVatNumberResult>>(request, "pos", "mobilePayIntegration", "getMobilePayMerchantVatNumber");
        }
        catch (Exception exc)
        {
            _log.Warn(exc.ToString());
            throw;
        }
    }

    #endregion

    #region IMobilePayIntegrationApiServiceAsyncClient

    public Task<Response<GetResult<MobilePayPaymentInfo>>> GetMobilePayPaymentInfoAsync(GetMobilePayPaymentInfoRequest request)
    {
        // Payment info comes back wrapped in GetResult inside Response, unlike the VAT number
        // result, which sits directly in Response.
        var postTask = _httpSender.PostAsync<Response<GetResult<MobilePayPaymentInfo>>>(request, "pos", "mobilePayIntegration", "getMobilePayPaymentInfo");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    #endregion

    #region IMobilePayIntegrationApiServiceClient

    public Response<GetResult<MobilePayPaymentInfo>> GetMobilePayPaymentInfo(GetMobilePayPaymentInfoRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<MobilePayPaymentInfo>>>(request, "pos", "mobilePayIntegration", "getMobilePayPaymentInfo");
        }
        catch (Exception exc)
        {
            _log.Warn(exc.ToString());
            throw;
        }
    }

    #endregion

    #region IMobilePayIntegrationApiServiceAsyncClient

    public Task<Response<StartSaleMobilePayPaymentResult>> StartSaleMobilePayPaymentAsync(StartSaleMobilePayPaymentCommand command)
    {
        // Like every method here, this adds nothing to the command before posting, so any data the
        // operation needs must already be in StartSaleMobilePayPaymentCommand.
        var postTask = _httpSender.PostAsync<Response<StartSaleMobilePayPaymentResult>>(command, "pos", "mobilePayIntegration", "startSaleMobilePayPayment");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    #endregion

    #region IMobilePayIntegrationApiServiceClient

    public Response<StartSaleMobilePayPaymentResult> StartSaleMobilePayPayment(StartSaleMobilePayPaymentCommand command)
    {
        try
        {
            return _httpSender.Post<Response<StartSaleMobilePayPaymentResult>>(command, "pos", "mobilePayIntegration", "startSaleMobilePayPayment");
        }
        catch (Exception exc)
        {
            // Uses the same log-and-rethrow as the other blocking calls, so a caller that catches
            // here still gets the sender's own exception.
            _log.Warn(exc.ToString());
            throw;
        }
    }

    #endregion
}
