/*
 * Client for the point-of-sale number series operations. These are creating and updating a series,
 * listing all series models, fetching the next value, reading the defined levels, listing entities
 * for an organizational unit, and three level-related commands: propagate, reset and
 * use-from-base. Each operation has an async method that returns the sender's task directly and a
 * sync method that posts through the inherited HTTP sender, logs any exception as a warning and
 * rethrows it. Every call uses the segments pos and pointOfSaleNumberSeries plus the operation
 * name. The class keeps no state, and Service returns the instance itself for the base.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.NumberSeries.Commands;
using Qualara.Core.Contract.Api.NumberSeries.Requests;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.PointOfSale.Web.ServiceClients;

internal class PointOfSaleNumberSeriesApiServiceClient : WebClient<IPointOfSaleNumberSeriesApiServiceAsyncClient>, IPointOfSaleNumberSeriesApiServiceAsyncClient, IPointOfSaleNumberSeriesApiServiceClient
{
    /// <summary>
    /// Passes configuration, logger and sender to the base. The class adds nothing to them.
    /// </summary>
    public PointOfSaleNumberSeriesApiServiceClient(WebClientConfiguration config, ILog<PointOfSaleNumberSeriesApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Returns this instance, so the async methods below are what the base exposes as its service.
    /// </summary>
    public override IPointOfSaleNumberSeriesApiServiceAsyncClient Service => this;

    /// <summary>
    /// As with every async method here, no logging wraps the call, so failures reach the awaiting
    /// caller as PostAsync raises them.
    /// </summary>
    public Task<Qualara.Core.Contract.Api.Response.Response<int>> CreateNumberSeriesAsync(CreateNumberSeriesCommand command)
    {
        var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<int>>(command, @"pos", @"pointOfSaleNumberSeries", @"createNumberSeries");
        task.ConfigureAwait(false);
        return task;
    }

    public Qualara.Core.Contract.Api.Response.Response<int> CreateNumberSeries(CreateNumberSeriesCommand command)
    {
        try
        {
            // Uses the same three segments as the async variant. Keep the two strings identical if
            // an operation is renamed.
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<int>>(command, @"pos", @"pointOfSaleNumberSeries", @"createNumberSeries");
        }
        catch (global::System.Exception exception)
        {
            // Logs the exception's full text at warning level, then the bare throw rethrows the
            // same object with its stack trace intact.
            _log.Warn(exception.ToString());
            throw;
        }
    }

    /// <summary>
    /// NumberSeriesModel is written as Core.Contract.Api.NumberSeriesModel. Because the class sits
    /// inside the Qualara namespace, the compiler resolves Core to Qualara.Core by walking out
    /// through the enclosing namespaces.
    /// </summary>
    public Task<Qualara.Core.Contract.Api.Response.Response<List<Core.Contract.Api.NumberSeriesModel>>> GetAllNumberSeriesModelsAsync(GetAllNumberSeriesModelsRequest request)
    {
        var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<List<Core.Contract.Api.NumberSeriesModel>>>(request, @"pos", @"pointOfSaleNumberSeries", @"getAllNumberSeriesModels");
        task.ConfigureAwait(false);
        return task;
    }

    public Qualara.Core.Contract.Api.Response.Response<List<Core.Contract.Api.NumberSeriesModel>> GetAllNumberSeriesModels(GetAllNumberSeriesModelsRequest request)
    {
        try
        {
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<List<Core.Contract.Api.NumberSeriesModel>>>(request, @"pos", @"pointOfSaleNumberSeries", @"getAllNumberSeriesModels");
        }
        catch (global::System.Exception exception)
        {
            _log.Warn(exception.ToString());
            throw;
        }
    }

    public Task<Qualara.Core.Contract.Api.Response.Response<int>> GetNextNumberSeriesValueAsync(GetNextNumberSeriesValueRequest request)
    {
        // Each call is a separate POST, and this class keeps no counter, cache or retry. Repeating
        // a call after an exception therefore issues another request instead of reusing an earlier
        // reply.
        var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<int>>(request, @"pos", @"pointOfSaleNumberSeries", @"getNextNumberSeriesValue");
        task.ConfigureAwait(false);
        return task;
    }

    public Qualara.Core.Contract.Api.Response.Response<int> GetNextNumberSeriesValue(GetNextNumberSeriesValueRequest request)
    {
        try
        {
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<int>>(request, @"pos", @"pointOfSaleNumberSeries", @"getNextNumberSeriesValue");
        }
        catch (global::System.Exception exception)
        {
            _log.Warn(exception.ToString());
            throw;
        }
    }

    public Task<Qualara.Core.Contract.Api.Response.Response<DefinedLevelsInfo>> GetNumberSeriesDefinedLevelsAsync(GetNumberSeriesDefinedLevelsRequest request)
    {
        var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<DefinedLevelsInfo>>(request, @"pos", @"pointOfSaleNumberSeries", @"getNumberSeriesDefinedLevels");
        task.ConfigureAwait(false);
        return task;
    }

    public Qualara.Core.Contract.Api.Response.Response<DefinedLevelsInfo> GetNumberSeriesDefinedLevels(GetNumberSeriesDefinedLevelsRequest request)
    {
        try
        {
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<DefinedLevelsInfo>>(request, @"pos", @"pointOfSaleNumberSeries", @"getNumberSeriesDefinedLevels");
        }
        catch (global::System.Exception exception)
        {
            _log.Warn(exception.ToString());
            throw;
        }
    }

    /// <summary>
    /// The reply type nests several generics: Response of GetResult of ListInheritanceRecordModel
    /// of NumberSeriesEntity. The same full type has to appear in both the method signature and the
    /// PostAsync type argument, because the sender returns exactly the type it is given.
    /// </summary>
    public Task<Qualara.Core.Contract.Api.Response.Response<GetResult<ListInheritanceRecordModel<Core.Contract.Api.NumberSeriesEntity>>>> GetNumberSeriesEntitiesByOrganizationalUnitAsync(GetNumberSeriesEntitiesByOrganizationalUnitRequest request)
    {
        var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<GetResult<ListInheritanceRecordModel<Core.Contract.Api.NumberSeriesEntity>>>>(request, @"pos", @"pointOfSaleNumberSeries", @"getNumberSeriesEntitiesByOrganizationalUnit");
        task.ConfigureAwait(false);
        return task;
    }

    public Qualara.Core.Contract.Api.Response.Response<GetResult<ListInheritanceRecordModel<Core.Contract.Api.NumberSeriesEntity>>> GetNumberSeriesEntitiesByOrganizationalUnit(GetNumberSeriesEntitiesByOrganizationalUnitRequest request)
    {
        try
        {
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<GetResult<ListInheritanceRecordModel<Core.Contract.Api.NumberSeriesEntity>>>>(request, @"pos", @"pointOfSaleNumberSeries", @"getNumberSeriesEntitiesByOrganizationalUnit");
        }
        catch (global::System.Exception exception)
        {
            _log.Warn(exception.ToString());
            throw;
        }
    }

    /// <summary>
    /// This command and the three that follow all return a Response of Unit. They differ only in
    /// command type and final segment, so callers get no payload beyond the Response itself.
    /// </summary>
    public Task<Qualara.Core.Contract.Api.Response.Response<Unit>> PropagateNumberSeriesToChildLevelsAsync(PropagateNumberSeriesToChildLevelsCommand command)
    {
        var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, @"pos", @"pointOfSaleNumberSeries", @"propagateNumberSeriesToChildLevels");
        task.ConfigureAwait(false);
        return task;
    }

    public Qualara.Core.Contract.Api.Response.Response<Unit> PropagateNumberSeriesToChildLevels(PropagateNumberSeriesToChildLevelsCommand command)
    {
        try
        {
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, @"pos", @"pointOfSaleNumberSeries", @"propagateNumberSeriesToChildLevels");
        }
        catch (global::System.Exception exception)
        {
            _log.Warn(exception.ToString());
            throw;
        }
    }

    public Task<Qualara.Core.Contract.Api.Response.Response<Unit>> ResetNumberSeriesDefinedOnCurrentLevelAsync(ResetNumberSeriesDefinedOnCurrentLevelCommand command)
    {
        var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, @"pos", @"pointOfSaleNumberSeries", @"resetNumberSeriesDefinedOnCurrentLevel");
        task.ConfigureAwait(false);
        return task;
    }

    public Qualara.Core.Contract.Api.Response.Response<Unit> ResetNumberSeriesDefinedOnCurrentLevel(ResetNumberSeriesDefinedOnCurrentLevelCommand command)
    {
        try
        {
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, @"pos", @"pointOfSaleNumberSeries", @"resetNumberSeriesDefinedOnCurrentLevel");
        }
        catch (global::System.Exception exception)
        {
            _log.Warn(exception.ToString());
            throw;
        }
    }

    public Task<Qualara.Core.Contract.Api.Response.Response<Unit>> UpdateNumberSeriesAsync(UpdateNumberSeriesCommand command)
    {
        var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, @"pos", @"pointOfSaleNumberSeries", @"updateNumberSeries");
        task.ConfigureAwait(false);
        return task;
    }

    public Qualara.Core.Contract.Api.Response.Response<Unit> UpdateNumberSeries(UpdateNumberSeriesCommand command)
    {
        try
        {
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, @"pos", @"pointOfSaleNumberSeries", @"updateNumberSeries");
        }
        catch (global::System.Exception exception)
        {
            _log.Warn(exception.ToString());
            throw;
        }
    }

    public Task<Qualara.Core.Contract.Api.Response.Response<Unit>> UseNumberSeriesFromBaseLevelAsync(UseNumberSeriesFromBaseLevelCommand command)
    {
        var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, @"pos", @"pointOfSaleNumberSeries", @"useNumberSeriesFromBaseLevel");
        task.ConfigureAwait(false);
        return task;
    }

    public Qualara.Core.Contract.Api.Response.Response<Unit> UseNumberSeriesFromBaseLevel(UseNumberSeriesFromBaseLevelCommand command)
    {
        try
        {
            // Like every synchronous method in the class, this one blocks the calling thread until
            // Post returns or throws.
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, @"pos", @"pointOfSaleNumberSeries", @"useNumberSeriesFromBaseLevel");
        }
        catch (global::System.Exception exception)
        {
            _log.Warn(exception.ToString());
            throw;
        }
    }
}
