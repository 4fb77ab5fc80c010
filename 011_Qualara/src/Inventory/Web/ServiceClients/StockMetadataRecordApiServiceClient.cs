/*
 * Wraps the inventory service's stock metadata record operations as typed HTTP calls. Each
 * operation exists twice. The async method hands the request or command to the injected sender's
 * PostAsync and returns its task. Its sync twin calls Post with the same response type and the
 * same three strings: "inventory", "stockMetadataRecord" and the operation name. Every operation
 * here is a POST, reads included. Only the sync twins catch exceptions: they log the exception
 * text as a warning through the base class's log and rethrow. Async failures reach the caller
 * through the returned task without being logged here.
 */
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Implements both the async and the sync client interface on one object, so the base class's
/// generic parameter and the Service property both refer back to this instance.
/// </summary>
internal class StockMetadataRecordApiServiceClient : WebClient<IStockMetadataRecordApiServiceAsyncClient>, IStockMetadataRecordApiServiceAsyncClient, IStockMetadataRecordApiServiceClient
{
    /// <summary>
    /// Passes configuration, logger and sender unchanged to the base class, which supplies the
    /// _httpSender and _log fields that every operation below uses.
    /// </summary>
    public StockMetadataRecordApiServiceClient(WebClientConfiguration config, ILog<StockMetadataRecordApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Returns this instance rather than a separate object, so callers asking the base for its
    /// async service get the methods declared in this class.
    /// </summary>
    public override IStockMetadataRecordApiServiceAsyncClient Service
    {
        get { return this; }
    }

    /// <summary>
    /// Creation answers with a CreateResult wrapped in the shared Response envelope; the command
    /// object is handed to the sender as it is.
    /// </summary>
    public Task<Core.Contract.Api.Response.Response<CreateResult>> CreateStockMetadataRecordAsync(CreateStockMetadataRecordCommand command)
    {
        var t = _httpSender.PostAsync<Core.Contract.Api.Response.Response<CreateResult>>(command, "inventory", "stockMetadataRecord", "createStockMetadataRecord"); t.ConfigureAwait(false); return t;
    }
    public Core.Contract.Api.Response.Response<CreateResult> CreateStockMetadataRecord(CreateStockMetadataRecordCommand command)
    {
        // The bare throw keeps the original stack trace after logging, and ex.ToString() puts the
        // exception type, message and stack into the warning.
        try { return _httpSender.Post<Core.Contract.Api.Response.Response<CreateResult>>(command, "inventory", "stockMetadataRecord", "createStockMetadataRecord"); }
        catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
    }

    /// <summary>
    /// The operation name string here must stay identical to the one in the sync twin below, since
    /// both methods pass the same three strings to the sender.
    /// </summary>
    public Task<Core.Contract.Api.Response.Response<IList<StockMetadataRecord>>> GetAllStockMetadataRecordsAsync(GetAllStockMetadataRecordsRequest request)
    {
        var t = _httpSender.PostAsync<Core.Contract.Api.Response.Response<IList<StockMetadataRecord>>>(request, "inventory", "stockMetadataRecord", "getAllStockMetadataRecords"); t.ConfigureAwait(false); return t;
    }
    public Core.Contract.Api.Response.Response<IList<StockMetadataRecord>> GetAllStockMetadataRecords(GetAllStockMetadataRecordsRequest request)
    {
        try { return _httpSender.Post<Core.Contract.Api.Response.Response<IList<StockMetadataRecord>>>(request, "inventory", "stockMetadataRecord", "getAllStockMetadataRecords"); }
        catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
    }

    /// <summary>
    /// Returns a GetResult holding one record, as GetStockMetadataRecord below does; the two differ
    /// only in request type and operation name.
    /// </summary>
    public Task<Core.Contract.Api.Response.Response<GetResult<StockMetadataRecord>>> GetCurrentStockMetadataRecordAsync(GetCurrentStockMetadataRecordRequest request)
    {
        var t = _httpSender.PostAsync<Core.Contract.Api.Response.Response<GetResult<StockMetadataRecord>>>(request, "inventory", "stockMetadataRecord", "getCurrentStockMetadataRecord"); t.ConfigureAwait(false); return t;
    }
    public Core.Contract.Api.Response.Response<GetResult<StockMetadataRecord>> GetCurrentStockMetadataRecord(GetCurrentStockMetadataRecordRequest request)
    {
        try { return _httpSender.Post<Core.Contract.Api.Response.Response<GetResult<StockMetadataRecord>>>(request, "inventory", "stockMetadataRecord", "getCurrentStockMetadataRecord"); }
        catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
    }

    /// <summary>
    /// The payload is a plain IList of int inside the envelope, not a list of records.
    /// </summary>
    public Task<Core.Contract.Api.Response.Response<IList<int>>> GetOrganizationalUnitsWithSameMetadataRecordAsync(GetOrganizationalUnitsWithSameMetadataRecordRequest request)
    {
        var t = _httpSender.PostAsync<Core.Contract.Api.Response.Response<IList<int>>>(request, "inventory", "stockMetadataRecord", "getOrganizationalUnitsWithSameMetadataRecord"); t.ConfigureAwait(false); return t;
    }
    public Core.Contract.Api.Response.Response<IList<int>> GetOrganizationalUnitsWithSameMetadataRecord(GetOrganizationalUnitsWithSameMetadataRecordRequest request)
    {
        try { return _httpSender.Post<Core.Contract.Api.Response.Response<IList<int>>>(request, "inventory", "stockMetadataRecord", "getOrganizationalUnitsWithSameMetadataRecord"); }
        catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
    }

    public Task<Core.Contract.Api.Response.Response<GetResult<StockMetadataRecord>>> GetStockMetadataRecordAsync(GetStockMetadataRecordRequest request)
    {
        var t = _httpSender.PostAsync<Core.Contract.Api.Response.Response<GetResult<StockMetadataRecord>>>(request, "inventory", "stockMetadataRecord", "getStockMetadataRecord"); t.ConfigureAwait(false); return t;
    }
    public Core.Contract.Api.Response.Response<GetResult<StockMetadataRecord>> GetStockMetadataRecord(GetStockMetadataRecordRequest request)
    {
        try { return _httpSender.Post<Core.Contract.Api.Response.Response<GetResult<StockMetadataRecord>>>(request, "inventory", "stockMetadataRecord", "getStockMetadataRecord"); }
        catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
    }

    /// <summary>
    /// Each entry is a KeyedResult pairing an int key with a StockMetadataRecord, so one call
    /// returns several records that callers can tell apart by key.
    /// </summary>
    public Task<Core.Contract.Api.Response.Response<IList<KeyedResult<int, StockMetadataRecord>>>> GetStockMetadataRecordsForOrganizationalUnitsAsync(GetStockMetadataRecordsForOrganizationalUnitsRequest request)
    {
        var t = _httpSender.PostAsync<Core.Contract.Api.Response.Response<IList<KeyedResult<int, StockMetadataRecord>>>>(request, "inventory", "stockMetadataRecord", "getStockMetadataRecordsForOrganizationalUnits"); t.ConfigureAwait(false); return t;
    }
    public Core.Contract.Api.Response.Response<IList<KeyedResult<int, StockMetadataRecord>>> GetStockMetadataRecordsForOrganizationalUnits(GetStockMetadataRecordsForOrganizationalUnitsRequest request)
    {
        try { return _httpSender.Post<Core.Contract.Api.Response.Response<IList<KeyedResult<int, StockMetadataRecord>>>>(request, "inventory", "stockMetadataRecord", "getStockMetadataRecordsForOrganizationalUnits"); }
        catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
    }

    /// <summary>
    /// Updates use Unit as the envelope's type argument, so only the envelope itself carries
    /// information back.
    /// </summary>
    public Task<Core.Contract.Api.Response.Response<Unit>> UpdateStockMetadataRecordAsync(UpdateStockMetadataRecordCommand command)
    {
        var t = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "stockMetadataRecord", "updateStockMetadataRecord"); t.ConfigureAwait(false); return t;
    }
    /// <summary>
    /// Like the other sync methods, this one logs and rethrows; switching a caller to the async
    /// twin drops that warning.
    /// </summary>
    public Core.Contract.Api.Response.Response<Unit> UpdateStockMetadataRecord(UpdateStockMetadataRecordCommand command)
    {
        try { return _httpSender.Post<Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "stockMetadataRecord", "updateStockMetadataRecord"); }
        catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
    }
}
