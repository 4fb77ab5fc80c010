/*
 * Creates, reads, pages, checks uniqueness of, deletes and synchronizes mobile pay POS records by
 * posting to a remote HTTP service through IHttpSender, under the "pos" and "mobilePayPos" route
 * segments. Each operation has a task-returning method that hands back the sender's task directly.
 * It also has a blocking method that wraps the same Post call, logs any exception as a warning and
 * rethrows it. Both forms of an operation share the argument type, result type and operation
 * segment, so a change to a route must be made in both. The WebClient base receives the
 * configuration, logger and sender and supplies _httpSender and _log.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.PointOfSale.Web.ServiceClients;
/// <summary>
/// Represents a HTTP client for accessing MobilePayPosApiService service.
/// </summary>
internal class MobilePayPosApiServiceClient(WebClientConfiguration config, ILog<MobilePayPosApiServiceClient> log, IHttpSender httpSender) : WebClient<IMobilePayPosApiServiceAsyncClient>(config, log, httpSender)
, IMobilePayPosApiServiceAsyncClient
, IMobilePayPosApiServiceClient
{
    #region Overrides

    /// <summary>
    /// Returns this instance typed as the async interface the base class is generic over.
    /// </summary>
    public override IMobilePayPosApiServiceAsyncClient Service => this;

    #endregion

    #region IMobilePayPosApiServiceAsyncClient

    public Task<Response<CreateResult>> CreateMobilePayPosAsync(CreateMobilePayPosCommand command)
    {
        // Creation returns a CreateResult inside the Response rather than the created
        // MobilePayPos.
        var postTask = _httpSender.PostAsync<Response<CreateResult>>(command, "pos", "mobilePayPos", "createMobilePayPos");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    #endregion

    #region IMobilePayPosApiServiceClient

    public Response<CreateResult> CreateMobilePayPos(CreateMobilePayPosCommand command)
    {
        try
        {
            return _httpSender.Post<Response<CreateResult>>(command, "pos", "mobilePayPos", "createMobilePayPos");
        }
        catch (Exception exc)
        {
            _log.Warn(exc.ToString());
            throw;
        }
    }

    #endregion

    #region IMobilePayPosApiServiceAsyncClient

    public Task<Response<DeleteResultCode>> DeleteMobilePayPosAsync(DeleteMobilePayPosCommand command)
    {
        // Deletion reports through DeleteResultCode, not through a Unit result like
        // SynchronizeMobilePayPos.
        var postTask = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "pos", "mobilePayPos", "deleteMobilePayPos");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    #endregion

    #region IMobilePayPosApiServiceClient

    public Response<DeleteResultCode> DeleteMobilePayPos(DeleteMobilePayPosCommand command)
    {
        try
        {
            return _httpSender.Post<Response<DeleteResultCode>>(command, "pos", "mobilePayPos", "deleteMobilePayPos");
        }
        catch (Exception exc)
        {
            _log.Warn(exc.ToString());
            throw;
        }
    }

    #endregion

    #region IMobilePayPosApiServiceAsyncClient

    public Task<Response<GetResult<MobilePayPos>>> GetMobilePayPosAsync(GetMobilePayPosRequest request)
    {
        // Lookup by id and lookup by POS id return the same GetResult<MobilePayPos> shape but use
        // different request types and operation segments.
        var postTask = _httpSender.PostAsync<Response<GetResult<MobilePayPos>>>(request, "pos", "mobilePayPos", "getMobilePayPos");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    #endregion

    #region IMobilePayPosApiServiceClient

    public Response<GetResult<MobilePayPos>> GetMobilePayPos(GetMobilePayPosRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<MobilePayPos>>>(request, "pos", "mobilePayPos", "getMobilePayPos");
        }
        catch (Exception exc)
        {
            _log.Warn(exc.ToString());
            throw;
        }
    }

    #endregion

    #region IMobilePayPosApiServiceAsyncClient

    public Task<Response<GetResult<MobilePayPos>>> GetMobilePayPosByPosIdAsync(GetMobilePayPosByPosIdRequest request)
    {
        var postTask = _httpSender.PostAsync<Response<GetResult<MobilePayPos>>>(request, "pos", "mobilePayPos", "getMobilePayPosByPosId");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    #endregion

    #region IMobilePayPosApiServiceClient

    public Response<GetResult<MobilePayPos>> GetMobilePayPosByPosId(GetMobilePayPosByPosIdRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<MobilePayPos>>>(request, "pos", "mobilePayPos", "getMobilePayPosByPosId");
        }
        catch (Exception exc)
        {
            _log.Warn(exc.ToString());
            throw;
        }
    }

    #endregion

    #region IMobilePayPosApiServiceAsyncClient

    public Task<Response<MobilePayPosPageResult>> GetMobilePayPosPageAsync(GetMobilePayPosPageRequest request)
    {
        // Paging returns its own MobilePayPosPageResult rather than a bare collection.
        var postTask = _httpSender.PostAsync<Response<MobilePayPosPageResult>>(request, "pos", "mobilePayPos", "getMobilePayPosPage");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    #endregion

    #region IMobilePayPosApiServiceClient

    public Response<MobilePayPosPageResult> GetMobilePayPosPage(GetMobilePayPosPageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<MobilePayPosPageResult>>(request, "pos", "mobilePayPos", "getMobilePayPosPage");
        }
        catch (Exception exc)
        {
            _log.Warn(exc.ToString());
            throw;
        }
    }

    #endregion

    #region IMobilePayPosApiServiceAsyncClient

    public Task<Response<bool>> IsMobilePayPosMerchantPosIdUniqueAsync(IsMobilePayPosMerchantPosIdUniqueRequest request)
    {
        var postTask = _httpSender.PostAsync<Response<bool>>(request, "pos", "mobilePayPos", "isMobilePayPosMerchantPosIdUnique");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    #endregion

    #region IMobilePayPosApiServiceClient

    public Response<bool> IsMobilePayPosMerchantPosIdUnique(IsMobilePayPosMerchantPosIdUniqueRequest request)
    {
        try
        {
            // Any exception from the sender leaves this method through the catch below, so a
            // failed check never comes back as false.
            return _httpSender.Post<Response<bool>>(request, "pos", "mobilePayPos", "isMobilePayPosMerchantPosIdUnique");
        }
        catch (Exception exc)
        {
            // exc.ToString() puts the exception type, message, stack trace and inner exceptions
            // into the single warning message.
            _log.Warn(exc.ToString());
            throw;
        }
    }

    #endregion

    #region IMobilePayPosApiServiceAsyncClient

    public Task<Response<Unit>> SynchronizeMobilePayPosAsync(SynchronizeMobilePayPosCommand command)
    {
        // Synchronization posts a command and gets a Response<Unit>, so no synchronized data comes
        // back in the result type.
        var postTask = _httpSender.PostAsync<Response<Unit>>(command, "pos", "mobilePayPos", "synchronizeMobilePayPos");
        postTask.ConfigureAwait(false);
        // Returned unawaited; since the async methods have no try/catch, their failures are not
        // logged by this class and surface only to the awaiting caller.
        return postTask;
    }

    #endregion

    #region IMobilePayPosApiServiceClient

    public Response<Unit> SynchronizeMobilePayPos(SynchronizeMobilePayPosCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "pos", "mobilePayPos", "synchronizeMobilePayPos");
        }
        catch (Exception exc)
        {
            // Logged as a warning, not an error, before the failure propagates to the caller.
            _log.Warn(exc.ToString());
            throw;
        }
    }

    #endregion
}
