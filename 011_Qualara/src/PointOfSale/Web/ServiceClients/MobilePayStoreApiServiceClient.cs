/*
 * Client-side proxy for the mobile pay store operations. Each operation has an asynchronous and a
 * synchronous method, and both post the given command or request object through the inherited HTTP
 * sender with the segments pos and mobilePayStore plus an operation-specific name. The methods
 * return the sender's typed Response unchanged. The class keeps no state of its own: it passes its
 * dependencies to the WebClient base and serves its own async interface through Service. The
 * asynchronous methods hand back the sender's task as is, while each synchronous method logs any
 * exception as a warning and then rethrows it.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.PointOfSale.Web.ServiceClients;

internal class MobilePayStoreApiServiceClient : WebClient<IMobilePayStoreApiServiceAsyncClient>, IMobilePayStoreApiServiceAsyncClient, IMobilePayStoreApiServiceClient
{
    /// <summary>
    /// Passes configuration, logger and sender to the base unchanged and initialises nothing else,
    /// so every call below relies on the _httpSender and _log that the base exposes.
    /// </summary>
    public MobilePayStoreApiServiceClient(WebClientConfiguration config, ILog<MobilePayStoreApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Returns this same instance, so the methods of this class satisfy the async interface the
    /// base is typed on rather than a separate object.
    /// </summary>
    public override IMobilePayStoreApiServiceAsyncClient Service => this;

    /// <summary>
    /// There is no try/catch here, so an exception thrown by PostAsync or carried by the returned
    /// task reaches the caller without the warning log that the synchronous counterpart writes.
    /// </summary>
    public Task<Qualara.Core.Contract.Api.Response.Response<Unit>> ClearMobilePayStoreOrganizationalUnitAsync(ClearMobilePayStoreOrganizationalUnitCommand command)
    {
        var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, @"pos", @"mobilePayStore", @"clearMobilePayStoreOrganizationalUnit");
        task.ConfigureAwait(false);
        return task;
    }

    public Qualara.Core.Contract.Api.Response.Response<Unit> ClearMobilePayStoreOrganizationalUnit(ClearMobilePayStoreOrganizationalUnitCommand command)
    {
        try
        {
            // Uses the same three segments as the async variant, and nothing ties the two lists
            // together. When an operation is renamed, both strings must be changed in step.
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, @"pos", @"mobilePayStore", @"clearMobilePayStoreOrganizationalUnit");
        }
        catch (global::System.Exception exception)
        {
            // Logs the full exception text (type, message and stack trace) at warning level. The
            // bare throw then rethrows the same exception object with its original stack trace, so
            // the caller still sees the failure.
            _log.Warn(exception.ToString());
            throw;
        }
    }

    public Task<Qualara.Core.Contract.Api.Response.Response<GetResult<MobilePayStore>>> GetMobilePayStoreAsync(GetMobilePayStoreRequest request)
    {
        var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<GetResult<MobilePayStore>>>(request, @"pos", @"mobilePayStore", @"getMobilePayStore");
        task.ConfigureAwait(false);
        return task;
    }

    public Qualara.Core.Contract.Api.Response.Response<GetResult<MobilePayStore>> GetMobilePayStore(GetMobilePayStoreRequest request)
    {
        try
        {
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<GetResult<MobilePayStore>>>(request, @"pos", @"mobilePayStore", @"getMobilePayStore");
        }
        catch (global::System.Exception exception)
        {
            _log.Warn(exception.ToString());
            throw;
        }
    }

    public Task<Qualara.Core.Contract.Api.Response.Response<MobilePayStorePageResult>> GetMobilePayStorePageAsync(GetMobilePayStorePageRequest request)
    {
        var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<MobilePayStorePageResult>>(request, @"pos", @"mobilePayStore", @"getMobilePayStorePage");
        task.ConfigureAwait(false);
        return task;
    }

    public Qualara.Core.Contract.Api.Response.Response<MobilePayStorePageResult> GetMobilePayStorePage(GetMobilePayStorePageRequest request)
    {
        try
        {
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<MobilePayStorePageResult>>(request, @"pos", @"mobilePayStore", @"getMobilePayStorePage");
        }
        catch (global::System.Exception exception)
        {
            _log.Warn(exception.ToString());
            throw;
        }
    }

    public Task<Qualara.Core.Contract.Api.Response.Response<Unit>> SetMobilePayStoreOrganizationalUnitAsync(SetMobilePayStoreOrganizationalUnitCommand command)
    {
        var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, @"pos", @"mobilePayStore", @"setMobilePayStoreOrganizationalUnit");
        task.ConfigureAwait(false);
        return task;
    }

    public Qualara.Core.Contract.Api.Response.Response<Unit> SetMobilePayStoreOrganizationalUnit(SetMobilePayStoreOrganizationalUnitCommand command)
    {
        try
        {
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, @"pos", @"mobilePayStore", @"setMobilePayStoreOrganizationalUnit");
        }
        catch (global::System.Exception exception)
        {
            _log.Warn(exception.ToString());
            throw;
        }
    }

    public Task<Qualara.Core.Contract.Api.Response.Response<Unit>> SynchronizeMobilePayStoresAsync(SynchronizeMobilePayStoresCommand command)
    {
        var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, @"pos", @"mobilePayStore", @"synchronizeMobilePayStores");
        task.ConfigureAwait(false);
        return task;
    }

    public Qualara.Core.Contract.Api.Response.Response<Unit> SynchronizeMobilePayStores(SynchronizeMobilePayStoresCommand command)
    {
        try
        {
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, @"pos", @"mobilePayStore", @"synchronizeMobilePayStores");
        }
        catch (global::System.Exception exception)
        {
            _log.Warn(exception.ToString());
            throw;
        }
    }
}
