/*
 * Exposes the inventory service's stock number series operations through the same paired pattern.
 * Each async method returns the task from the sender's PostAsync. Its sync twin calls Post with
 * the identical response type and the strings "inventory", "stockNumberSeries" and the operation
 * name. Sync twins log any exception as a warning and rethrow, while async ones leave failures to
 * the returned task. Service returns this instance, so the base class's async client is this same
 * object.
 */
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients;

internal class StockNumberSeriesApiServiceClient : WebClient<IStockNumberSeriesApiServiceAsyncClient>, IStockNumberSeriesApiServiceAsyncClient, IStockNumberSeriesApiServiceClient
{
    public StockNumberSeriesApiServiceClient(WebClientConfiguration config, ILog<StockNumberSeriesApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
    {
    }

    public override IStockNumberSeriesApiServiceAsyncClient Service
    {
        get { return this; }
    }

    /// <summary>
    /// Creation answers with a bare int in the envelope rather than a CreateResult, so callers read
    /// the number directly from Response&lt;int&gt;.
    /// </summary>
    public Task<Core.Contract.Api.Response.Response<int>> CreateStockNumberSeriesAsync(CreateStockNumberSeriesCommand command)
    {
        var t = _httpSender.PostAsync<Core.Contract.Api.Response.Response<int>>(command, "inventory", "stockNumberSeries", "createStockNumberSeries"); t.ConfigureAwait(false); return t;
    }
    public Core.Contract.Api.Response.Response<int> CreateStockNumberSeries(CreateStockNumberSeriesCommand command)
    {
        try { return _httpSender.Post<Core.Contract.Api.Response.Response<int>>(command, "inventory", "stockNumberSeries", "createStockNumberSeries"); }
        catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
    }

    /// <summary>
    /// The controller string is stockNumberSeries while the element type is InventoryNumberSeries;
    /// both the read-all and the single-get operations return that type.
    /// </summary>
    public Task<Core.Contract.Api.Response.Response<IList<InventoryNumberSeries>>> GetAllStockNumberSeriesAsync(GetAllStockNumberSeriesRequest request)
    {
        var t = _httpSender.PostAsync<Core.Contract.Api.Response.Response<IList<InventoryNumberSeries>>>(request, "inventory", "stockNumberSeries", "getAllStockNumberSeries"); t.ConfigureAwait(false); return t;
    }
    public Core.Contract.Api.Response.Response<IList<InventoryNumberSeries>> GetAllStockNumberSeries(GetAllStockNumberSeriesRequest request)
    {
        // The sync read-all logs any failure as a warning and rethrows, so the caller still sees
        // the original exception and stack.
        try { return _httpSender.Post<Core.Contract.Api.Response.Response<IList<InventoryNumberSeries>>>(request, "inventory", "stockNumberSeries", "getAllStockNumberSeries"); }
        catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
    }

    public Task<Core.Contract.Api.Response.Response<GetResult<InventoryNumberSeries>>> GetStockNumberSeriesAsync(GetStockNumberSeriesRequest request)
    {
        var t = _httpSender.PostAsync<Core.Contract.Api.Response.Response<GetResult<InventoryNumberSeries>>>(request, "inventory", "stockNumberSeries", "getStockNumberSeries"); t.ConfigureAwait(false); return t;
    }
    public Core.Contract.Api.Response.Response<GetResult<InventoryNumberSeries>> GetStockNumberSeries(GetStockNumberSeriesRequest request)
    {
        try { return _httpSender.Post<Core.Contract.Api.Response.Response<GetResult<InventoryNumberSeries>>>(request, "inventory", "stockNumberSeries", "getStockNumberSeries"); }
        catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
    }

    /// <summary>
    /// The uniqueness check returns a bool inside the envelope. In the sync twin an exception is
    /// logged and rethrown, never turned into false, so callers must handle the exception
    /// separately from a negative answer.
    /// </summary>
    public Task<Core.Contract.Api.Response.Response<bool>> IsStockNumberSeriesIdentifierUniqueAsync(IsStockNumberSeriesIdentifierUniqueRequest request)
    {
        var t = _httpSender.PostAsync<Core.Contract.Api.Response.Response<bool>>(request, "inventory", "stockNumberSeries", "isStockNumberSeriesIdentifierUnique"); t.ConfigureAwait(false); return t;
    }
    public Core.Contract.Api.Response.Response<bool> IsStockNumberSeriesIdentifierUnique(IsStockNumberSeriesIdentifierUniqueRequest request)
    {
        try { return _httpSender.Post<Core.Contract.Api.Response.Response<bool>>(request, "inventory", "stockNumberSeries", "isStockNumberSeriesIdentifierUnique"); }
        catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
    }

    /// <summary>
    /// Updates return only the envelope, with Unit as its payload type.
    /// </summary>
    public Task<Core.Contract.Api.Response.Response<Unit>> UpdateStockNumberSeriesAsync(UpdateStockNumberSeriesCommand command)
    {
        var t = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "stockNumberSeries", "updateStockNumberSeries"); t.ConfigureAwait(false); return t;
    }
    public Core.Contract.Api.Response.Response<Unit> UpdateStockNumberSeries(UpdateStockNumberSeriesCommand command)
    {
        // Keeps the same catch-log-rethrow shape as every other sync method in this class.
        try { return _httpSender.Post<Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "stockNumberSeries", "updateStockNumberSeries"); }
        catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
    }
}
