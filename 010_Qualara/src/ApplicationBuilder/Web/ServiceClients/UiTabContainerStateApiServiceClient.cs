/*
 * Sends UI tab container state operations to a remote API over HTTP, offering each operation both
 * as an awaitable method and as a blocking one. Every method posts its command or request through
 * the inherited _httpSender with the route segments "appBuilder", "uiTabContainerState" and an
 * operation name. The reply is typed as a Response of the matching result type. The async and sync
 * variants of an operation use identical segments, so both reach the same endpoint. Only the
 * blocking variants catch exceptions: they log the full exception text as a warning and rethrow it
 * unchanged.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

/// <summary>
/// The base is WebClient of the async interface, yet the class also implements the sync interface,
/// which lets ModuleInit map both interface families to this one class.
/// </summary>
internal class UiTabContainerStateApiServiceClient : WebClient<IUiTabContainerStateApiServiceAsyncClient>,
    IUiTabContainerStateApiServiceClient, IUiTabContainerStateApiServiceAsyncClient
{
    #region Constructors

    /// <summary>
    /// Passes the configuration, logger and HTTP sender straight to the base. The _httpSender and
    /// _log members used below are not declared in this class, so they come from WebClient.
    /// </summary>
    public UiTabContainerStateApiServiceClient(WebClientConfiguration config,
        ILog<UiTabContainerStateApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }

    #endregion

    #region Public Methods

    /// <summary>
    /// Returns this instance, so anything that reads Service calls the async methods below on this
    /// same object.
    /// </summary>
    public override IUiTabContainerStateApiServiceAsyncClient Service => this;

    #region IUiTabContainerStateApiServiceAsyncClient

    public Task<Response<CreateResult>> CreateUiTabContainerStateAsync(
        CreateUiTabContainerStateCommand command)
    {
        // The task is returned without being awaited, so this method adds no logging or exception
        // handling. Failures reach the caller through the task or through the PostAsync call
        // itself.
        var task = _httpSender.PostAsync<Response<CreateResult>>(command,
            "appBuilder", "uiTabContainerState", "createUiTabContainerState");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// The delete reply carries a DeleteResultCode directly inside Response rather than a result
    /// object.
    /// </summary>
    public Task<Response<DeleteResultCode>> DeleteUiTabContainerStateAsync(
        DeleteUiTabContainerStateCommand command)
    {
        var task = _httpSender.PostAsync<Response<DeleteResultCode>>(command,
            "appBuilder", "uiTabContainerState", "deleteUiTabContainerState");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// A request object, not a command, is posted here, and the single item comes back wrapped in
    /// GetResult.
    /// </summary>
    public Task<Response<GetResult<UiTabContainerState>>> GetUiTabContainerStateAsync(
        GetUiTabContainerStateRequest request)
    {
        var task = _httpSender.PostAsync<Response<GetResult<UiTabContainerState>>>(request,
            "appBuilder", "uiTabContainerState", "getUiTabContainerState");
        task.ConfigureAwait(false);
        return task;
    }

    public Task<Response<UiTabContainerStatePageResult>> GetUiTabContainerStatePageAsync(
        GetUiTabContainerStatePageRequest request)
    {
        var task = _httpSender.PostAsync<Response<UiTabContainerStatePageResult>>(request,
            "appBuilder", "uiTabContainerState", "getUiTabContainerStatePage");
        task.ConfigureAwait(false);
        return task;
    }

    public Task<Response<GetResult<UiTabContainerStatesModel>>> GetUiTabContainerStatesModelAsync(
        GetUiTabContainerStatesModelRequest request)
    {
        var task = _httpSender.PostAsync<Response<GetResult<UiTabContainerStatesModel>>>(request,
            "appBuilder", "uiTabContainerState", "getUiTabContainerStatesModel");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// Setting the default returns a SetUiStateIsDefaultResult, whereas the organizational unit
    /// variant below returns Response&lt;Unit&gt;.
    /// </summary>
    public Task<Response<SetUiStateIsDefaultResult>> SetUiTabContainerStateIsDefaultAsync(
        SetUiTabContainerStateIsDefaultCommand command)
    {
        var task = _httpSender.PostAsync<Response<SetUiStateIsDefaultResult>>(command,
            "appBuilder", "uiTabContainerState", "setUiTabContainerStateIsDefault");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// The route segment is the method name without Async, spelled exactly as the sync variant
    /// below uses it, so both reach one endpoint.
    /// </summary>
    public Task<Response<Unit>> SetUiTanContainerStateIsDefaultForOrganizationalUnitAsync(
        SetUiTanContainerStateIsDefaultForOrganizationalUnitCommand command)
    {
        var task = _httpSender.PostAsync<Response<Unit>>(command,
            "appBuilder", "uiTabContainerState", "setUiTanContainerStateIsDefaultForOrganizationalUnit");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// Returns Response&lt;Unit&gt;, so callers get the Response wrapper but no typed result value.
    /// </summary>
    public Task<Response<Unit>> UpdateUiTabContainerStateAsync(
        UpdateUiTabContainerStateCommand command)
    {
        var task = _httpSender.PostAsync<Response<Unit>>(command,
            "appBuilder", "uiTabContainerState", "updateUiTabContainerState");
        task.ConfigureAwait(false);
        return task;
    }

    #endregion

    #region IUiTabContainerStateApiServiceClient

    public Response<CreateResult> CreateUiTabContainerState(
        CreateUiTabContainerStateCommand command)
    {
        // The try/catch only adds a warning log; the result and any exception from Post pass
        // through unchanged.
        try
        {
            return _httpSender.Post<Response<CreateResult>>(command,
                "appBuilder", "uiTabContainerState", "createUiTabContainerState");
        }
        catch (Exception ex)
        {
            // ex.ToString() includes the exception type, message, inner exceptions and stack
            // trace. The bare throw then rethrows the same exception with its original stack
            // trace, so callers see exactly what Post raised.
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Response<DeleteResultCode> DeleteUiTabContainerState(
        DeleteUiTabContainerStateCommand command)
    {
        try
        {
            return _httpSender.Post<Response<DeleteResultCode>>(command,
                "appBuilder", "uiTabContainerState", "deleteUiTabContainerState");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Posts the same request type and route as GetUiTabContainerStateAsync, but blocks until Post
    /// returns.
    /// </summary>
    public Response<GetResult<UiTabContainerState>> GetUiTabContainerState(
        GetUiTabContainerStateRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<UiTabContainerState>>>(request,
                "appBuilder", "uiTabContainerState", "getUiTabContainerState");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Blocking page read, using the same "getUiTabContainerStatePage" segment as its async twin.
    /// </summary>
    public Response<UiTabContainerStatePageResult> GetUiTabContainerStatePage(
        GetUiTabContainerStatePageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<UiTabContainerStatePageResult>>(request,
                "appBuilder", "uiTabContainerState", "getUiTabContainerStatePage");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Response<GetResult<UiTabContainerStatesModel>> GetUiTabContainerStatesModel(
        GetUiTabContainerStatesModelRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<UiTabContainerStatesModel>>>(request,
                "appBuilder", "uiTabContainerState", "getUiTabContainerStatesModel");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Response<SetUiStateIsDefaultResult> SetUiTabContainerStateIsDefault(
        SetUiTabContainerStateIsDefaultCommand command)
    {
        try
        {
            return _httpSender.Post<Response<SetUiStateIsDefaultResult>>(command,
                "appBuilder", "uiTabContainerState", "setUiTabContainerStateIsDefault");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Uses the same three segments as SetUiTanContainerStateIsDefaultForOrganizationalUnitAsync,
    /// so the two variants hit one endpoint.
    /// </summary>
    public Response<Unit> SetUiTanContainerStateIsDefaultForOrganizationalUnit(
        SetUiTanContainerStateIsDefaultForOrganizationalUnitCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command,
                "appBuilder", "uiTabContainerState", "setUiTanContainerStateIsDefaultForOrganizationalUnit");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// This is the last blocking operation, and it repeats the log-and-rethrow handling around
    /// Post.
    /// </summary>
    public Response<Unit> UpdateUiTabContainerState(
        UpdateUiTabContainerStateCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command,
                "appBuilder", "uiTabContainerState", "updateUiTabContainerState");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    #endregion

    #endregion
}
