/*
 * Sends number-series commands and requests to a remote financial service over HTTP, with one
 * async and one blocking method per operation. Each method posts its argument through the
 * IHttpSender held by the WebClient base, names the endpoint with three route strings, and returns
 * the deserialized Response wrapper. The async methods hand back the sender's task directly, so
 * failures reach whoever awaits it without being logged here. The blocking methods log any
 * exception as a warning and then rethrow it unchanged. The class declares no fields, so all state
 * lives in the base.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.NumberSeries.Commands;
using Qualara.Core.Contract.Api.NumberSeries.Requests;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Implements the async and the sync client interfaces on one object, so a caller resolving either
/// one gets this instance. Every async method here has a synchronous twin that posts to the same
/// route.
/// </summary>
internal class FinancialNumberSeriesApiServiceClient : WebClient<IFinancialNumberSeriesApiServiceAsyncClient>, IFinancialNumberSeriesApiServiceAsyncClient, IFinancialNumberSeriesApiServiceClient
{
    /// <summary>
    /// All three collaborators go straight to the base; _log and _httpSender, used below, are base
    /// members rather than members of this class.
    /// </summary>
    public FinancialNumberSeriesApiServiceClient(WebClientConfiguration config, ILog<FinancialNumberSeriesApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Returns this instance, so code that reaches the client through the base's Service property
    /// calls the async methods below on the same object.
    /// </summary>
    public override IFinancialNumberSeriesApiServiceAsyncClient Service => this;

    public Task<Response<int>> CreateNumberSeriesAsync(CreateNumberSeriesCommand command)
    {
        // The three strings select the endpoint, and both methods of an operation must pass
        // identical values. For example, CreateNumberSeriesAsync and CreateNumberSeries both pass
        // "financial", "financialNumberSeries", "createNumberSeries"; changing only one would
        // split them onto different endpoints.
        var sendAsyncTask = _httpSender.PostAsync<Response<int>>
        (
            command,
            "financial",
            "financialNumberSeries",
            "createNumberSeries"
        );
        sendAsyncTask.ConfigureAwait(false);

        // No await and no try/catch apply here. An exception thrown by PostAsync before it returns
        // propagates to the caller at once, and a failed request faults the returned task; neither
        // is logged by this class.
        return sendAsyncTask;
    }

    /// <summary>
    /// Blocks the calling thread until Post returns the deserialized Response&lt;int&gt;.
    /// </summary>
    public Response<int> CreateNumberSeries(CreateNumberSeriesCommand command)
    {
        try
        {
            return _httpSender.Post<Response<int>>
            (
                command,
                "financial",
                "financialNumberSeries",
                "createNumberSeries"
            );
        }
        catch (Exception ex)
        {
            // Exception.ToString includes the message, the stack trace and any inner exceptions,
            // so the warning carries the full failure detail.
            _log.Warn(ex.ToString());
            // A bare throw rethrows the same exception object with its original stack trace, so
            // logging never swallows the failure and callers must still handle it.
            throw;
        }
    }

    public Task<Response<List<NumberSeriesModel>>> GetAllNumberSeriesModelsAsync(GetAllNumberSeriesModelsRequest request)
    {
        // Reads are sent as POST as well, with the request object serialized as the body exactly
        // like the commands.
        var sendAsyncTask = _httpSender.PostAsync<Response<List<NumberSeriesModel>>>
        (
            request,
            "financial",
            "financialNumberSeries",
            "getAllNumberSeriesModels"
        );
        sendAsyncTask.ConfigureAwait(false);

        return sendAsyncTask;
    }

    /// <summary>
    /// Follows the same log-and-rethrow pattern as CreateNumberSeries; only the request type, the
    /// response type and the action name differ.
    /// </summary>
    public Response<List<NumberSeriesModel>> GetAllNumberSeriesModels(GetAllNumberSeriesModelsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<List<NumberSeriesModel>>>
            (
                request,
                "financial",
                "financialNumberSeries",
                "getAllNumberSeriesModels"
            );
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Task<Response<int>> GetNextNumberSeriesValueAsync(GetNextNumberSeriesValueRequest request)
    {
        // Nothing is cached on the client, so every call makes a new request, and two calls yield
        // two independent responses.
        var sendAsyncTask = _httpSender.PostAsync<Response<int>>
        (
            request,
            "financial",
            "financialNumberSeries",
            "getNextNumberSeriesValue"
        );
        sendAsyncTask.ConfigureAwait(false);

        return sendAsyncTask;
    }

    public Response<int> GetNextNumberSeriesValue(GetNextNumberSeriesValueRequest request)
    {
        try
        {
            return _httpSender.Post<Response<int>>
            (
                request,
                "financial",
                "financialNumberSeries",
                "getNextNumberSeriesValue"
            );
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// DefinedLevelsInfo arrives wrapped in Response like every other result here, so callers
    /// unwrap it themselves.
    /// </summary>
    public Task<Response<DefinedLevelsInfo>> GetNumberSeriesDefinedLevelsAsync(GetNumberSeriesDefinedLevelsRequest request)
    {
        var sendAsyncTask = _httpSender.PostAsync<Response<DefinedLevelsInfo>>
        (
            request,
            "financial",
            "financialNumberSeries",
            "getNumberSeriesDefinedLevels"
        );
        sendAsyncTask.ConfigureAwait(false);

        return sendAsyncTask;
    }

    public Response<DefinedLevelsInfo> GetNumberSeriesDefinedLevels(GetNumberSeriesDefinedLevelsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<DefinedLevelsInfo>>
            (
                request,
                "financial",
                "financialNumberSeries",
                "getNumberSeriesDefinedLevels"
            );
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Task<Response<GetResult<ListInheritanceRecordModel<NumberSeriesEntity>>>> GetNumberSeriesEntitiesByOrganizationalUnitAsync(GetNumberSeriesEntitiesByOrganizationalUnitRequest request)
    {
        // The payload is nested three deep: Response, then GetResult, then
        // ListInheritanceRecordModel of NumberSeriesEntity. The async and sync versions must name
        // the same generic type, or the two would deserialize the body into different shapes.
        var sendAsyncTask = _httpSender.PostAsync<Response<GetResult<ListInheritanceRecordModel<NumberSeriesEntity>>>>
        (
            request,
            "financial",
            "financialNumberSeries",
            "getNumberSeriesEntitiesByOrganizationalUnit"
        );
        sendAsyncTask.ConfigureAwait(false);

        return sendAsyncTask;
    }

    public Response<GetResult<ListInheritanceRecordModel<NumberSeriesEntity>>> GetNumberSeriesEntitiesByOrganizationalUnit(GetNumberSeriesEntitiesByOrganizationalUnitRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<ListInheritanceRecordModel<NumberSeriesEntity>>>>
            (
                request,
                "financial",
                "financialNumberSeries",
                "getNumberSeriesEntitiesByOrganizationalUnit"
            );
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Operations with nothing to return use Response&lt;Unit&gt;, so callers still receive the
    /// Response wrapper to inspect.
    /// </summary>
    public Task<Response<Unit>> PropagateNumberSeriesToChildLevelsAsync(PropagateNumberSeriesToChildLevelsCommand command)
    {
        var sendAsyncTask = _httpSender.PostAsync<Response<Unit>>
        (
            command,
            "financial",
            "financialNumberSeries",
            "propagateNumberSeriesToChildLevels"
        );
        sendAsyncTask.ConfigureAwait(false);

        return sendAsyncTask;
    }

    public Response<Unit> PropagateNumberSeriesToChildLevels(PropagateNumberSeriesToChildLevelsCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>
            (
                command,
                "financial",
                "financialNumberSeries",
                "propagateNumberSeriesToChildLevels"
            );
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Same async pattern as the operations above; this one posts the command to the
    /// resetNumberSeriesDefinedOnCurrentLevel action.
    /// </summary>
    public Task<Response<Unit>> ResetNumberSeriesDefinedOnCurrentLevelAsync(ResetNumberSeriesDefinedOnCurrentLevelCommand command)
    {
        var sendAsyncTask = _httpSender.PostAsync<Response<Unit>>
        (
            command,
            "financial",
            "financialNumberSeries",
            "resetNumberSeriesDefinedOnCurrentLevel"
        );
        sendAsyncTask.ConfigureAwait(false);

        return sendAsyncTask;
    }

    public Response<Unit> ResetNumberSeriesDefinedOnCurrentLevel(ResetNumberSeriesDefinedOnCurrentLevelCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>
            (
                command,
                "financial",
                "financialNumberSeries",
                "resetNumberSeriesDefinedOnCurrentLevel"
            );
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// The update is posted just like the create, to the same area and controller strings; only the
    /// action name tells them apart.
    /// </summary>
    public Task<Response<Unit>> UpdateNumberSeriesAsync(UpdateNumberSeriesCommand command)
    {
        var sendAsyncTask = _httpSender.PostAsync<Response<Unit>>
        (
            command,
            "financial",
            "financialNumberSeries",
            "updateNumberSeries"
        );
        sendAsyncTask.ConfigureAwait(false);

        return sendAsyncTask;
    }

    public Response<Unit> UpdateNumberSeries(UpdateNumberSeriesCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>
            (
                command,
                "financial",
                "financialNumberSeries",
                "updateNumberSeries"
            );
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Last async operation of this client; the returned task is the sender's own, unawaited, like
    /// the others.
    /// </summary>
    public Task<Response<Unit>> UseNumberSeriesFromBaseLevelAsync(UseNumberSeriesFromBaseLevelCommand command)
    {
        var sendAsyncTask = _httpSender.PostAsync<Response<Unit>>
        (
            command,
            "financial",
            "financialNumberSeries",
            "useNumberSeriesFromBaseLevel"
        );
        sendAsyncTask.ConfigureAwait(false);

        return sendAsyncTask;
    }

    public Response<Unit> UseNumberSeriesFromBaseLevel(UseNumberSeriesFromBaseLevelCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>
            (
                command,
                "financial",
                "financialNumberSeries",
                "useNumberSeriesFromBaseLevel"
            );
        }
        catch (Exception ex)
        {
            // Logged as a warning rather than an error, like every blocking method here, before
            // the rethrow below.
            _log.Warn(ex.ToString());
            throw;
        }
    }
}
