/*
 * Sends Power BI report commands and requests to the server through an IHttpSender, offering each
 * operation both as a blocking call and as a Task-returning call. Every method, including the
 * reads, posts its command or request object along with the strings "insights", "powerBiReport"
 * and an operation name, and gets its result wrapped in a Response. The sync methods log any
 * thrown exception as a warning and then rethrow it. The async methods return the sender's task
 * without catching anything. The class keeps no state of its own beyond what it passes to its
 * base.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Insights.Web.ServiceClients;

internal class PowerBiReportApiServiceClient
    : WebClient<IPowerBiReportApiServiceAsyncClient>
    , IPowerBiReportApiServiceAsyncClient
    , IPowerBiReportApiServiceClient
{
    /// <summary>
    /// All three dependencies go straight to the WebClient base, which is where the _httpSender and
    /// _log used below come from.
    /// </summary>
    public PowerBiReportApiServiceClient
        (WebClientConfiguration config
        , ILog<PowerBiReportApiServiceClient> log
        , IHttpSender httpSender)
            : base(config, log, httpSender)
    { }

    /// <summary>
    /// Returns the instance itself, so the base's Service view and this object are the same
    /// implementation of the async interface.
    /// </summary>
    public override IPowerBiReportApiServiceAsyncClient Service
        => this;

    // --- SYNC IMPLEMENTATIONS ---

    public Response<CreateResult> CreatePowerBiReport
        (CreatePowerBiReportCommand command)
    {
        // Every sync method wraps its post the same way: the exception's full text, stack trace
        // included, is logged at warning level and the exception is then rethrown.
        try
        {
            // The operation name matches the method name, and the async method below posts the
            // same strings, so renaming an operation means changing both.
            return _httpSender.Post<Response<CreateResult>>
            (command 
            , "insights" 
            , "powerBiReport" 
            , "createPowerBiReport");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            // A bare throw keeps the original stack trace, so callers see the sender's failure
            // rather than a new exception raised here.
            throw;
        }
    }

    public Response<DeleteResultCode> DeletePowerBiReport
        (DeletePowerBiReportCommand command)
    {
        try
        {
            // The outcome comes back as a DeleteResultCode inside the Response, not as a plain
            // success value.
            return _httpSender.Post<Response<DeleteResultCode>>
            (command 
            , "insights" 
            , "powerBiReport" 
            , "deletePowerBiReport");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Response<GetResult<PowerBiReport>> GetPowerBiReport
        (GetPowerBiReportRequest request)
    {
        try
        {
            // Reads are posted too; the request object, with its Id and optional PropertiesToLoad,
            // travels as the payload.
            return _httpSender.Post<Response<GetResult<PowerBiReport>>>
            (request 
            , "insights" 
            , "powerBiReport" 
            , "getPowerBiReport");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Response<PowerBiReportPagedResult> GetPowerBiReportPage
        (GetPowerBiReportPageRequest request)
    {
        try
        {
            // Offset, Count, the name patterns and SortInfo all go into the posted body, and
            // nothing here checks them before sending.
            return _httpSender.Post<Response<PowerBiReportPagedResult>>
            (request 
            , "insights" 
            , "powerBiReport" 
            , "getPowerBiReportPage");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Response<GetListResult<PowerBiReport>> GetPowerBiReports
        (GetPowerBiReportsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetListResult<PowerBiReport>>>
            (request 
            , "insights" 
            , "powerBiReport" 
            , "getPowerBiReports");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Response<bool> IsPowerBiReportSystemNameUnique
        (IsPowerBiReportSystemNameUniqueRequest request)
    {
        try
        {
            // The uniqueness answer arrives as a bool inside the Response.
            return _httpSender.Post<Response<bool>>
            (request 
            , "insights" 
            , "powerBiReport" 
            , "isPowerBiReportSystemNameUnique");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Response<Unit> UpdatePowerBiReport
        (UpdatePowerBiReportCommand command)
    {
        try
        {
            // Unit carries no value, so the Response itself is the whole result.
            return _httpSender.Post<Response<Unit>>
            (command 
            , "insights" 
            , "powerBiReport" 
            , "updatePowerBiReport");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }


    // --- ASYNC IMPLEMENTATIONS ---

    public Task<Response<CreateResult>> CreatePowerBiReportAsync
        (CreatePowerBiReportCommand command)
    {
        // There is no try/catch here. A failure is not logged by this class and reaches the caller
        // when the returned task is awaited, or as an exception if PostAsync throws before
        // returning a task.
        var response = _httpSender.PostAsync<Response<CreateResult>>
        (command 
        , "insights" 
        , "powerBiReport" 
        , "createPowerBiReport");
        response.ConfigureAwait(false);
        return response;
    }

    public Task<Response<DeleteResultCode>> DeletePowerBiReportAsync
        (DeletePowerBiReportCommand command)
    {
        // Posts the same strings as DeletePowerBiReport and returns the sender's task directly.
        var response = _httpSender.PostAsync<Response<DeleteResultCode>>
        (command 
        , "insights" 
        , "powerBiReport" 
        , "deletePowerBiReport");
        response.ConfigureAwait(false);
        return response;
    }

    public Task<Response<GetResult<PowerBiReport>>> GetPowerBiReportAsync
        (GetPowerBiReportRequest request)
    {
        var response = _httpSender.PostAsync<Response<GetResult<PowerBiReport>>>
        (request 
        , "insights" 
        , "powerBiReport" 
        , "getPowerBiReport");
        response.ConfigureAwait(false);
        return response;
    }

    public Task<Response<PowerBiReportPagedResult>> GetPowerBiReportPageAsync
        (GetPowerBiReportPageRequest request)
    {
        // Posts the same strings as GetPowerBiReportPage and sends the same page request body.
        var response = _httpSender.PostAsync<Response<PowerBiReportPagedResult>>
        (request 
        , "insights" 
        , "powerBiReport" 
        , "getPowerBiReportPage");
        response.ConfigureAwait(false);
        return response;
    }

    public Task<Response<GetListResult<PowerBiReport>>> GetPowerBiReportsAsync
        (GetPowerBiReportsRequest request)
    {
        var response = _httpSender.PostAsync<Response<GetListResult<PowerBiReport>>>
        (request 
        , "insights" 
        , "powerBiReport" 
        , "getPowerBiReports");
        response.ConfigureAwait(false);
        return response;
    }

    public Task<Response<bool>> IsPowerBiReportSystemNameUniqueAsync
        (IsPowerBiReportSystemNameUniqueRequest request)
    {
        // Posts the same strings as IsPowerBiReportSystemNameUnique and returns the sender's task.
        var response = _httpSender.PostAsync<Response<bool>>
        (request 
        , "insights" 
        , "powerBiReport" 
        , "isPowerBiReportSystemNameUnique");
        response.ConfigureAwait(false);
        return response;
    }

    public Task<Response<Unit>> UpdatePowerBiReportAsync
        (UpdatePowerBiReportCommand command)
    {
        // Posts the same strings as UpdatePowerBiReport; the returned task is the sender's own.
        var response = _httpSender.PostAsync<Response<Unit>>
        (command 
        , "insights" 
        , "powerBiReport" 
        , "updatePowerBiReport");
        response.ConfigureAwait(false);
        return response;
    }

}
