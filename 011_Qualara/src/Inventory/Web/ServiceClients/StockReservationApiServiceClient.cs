/*
 * Forwards the inventory service's stock reservation operations over HTTP in async and sync pairs.
 * Each pair shares a response type and three strings: "inventory", "stockReservation" and the
 * operation name. The async method returns the sender's PostAsync task, and the sync method
 * returns Post's result. Only the sync methods catch exceptions, logging ex.ToString() as a
 * warning before rethrowing. The class keeps no state of its own between calls beyond the fields
 * it inherits, so each operation is independent at this layer.
 */
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// One object serves as both the async and the sync client, which is why Service below can simply
/// return this.
/// </summary>
internal class StockReservationApiServiceClient : WebClient<IStockReservationApiServiceAsyncClient>, IStockReservationApiServiceAsyncClient, IStockReservationApiServiceClient
{
    /// <summary>
    /// Hands configuration, logger and sender to the base class; the inherited _httpSender and _log
    /// fields are the only collaborators the methods use.
    /// </summary>
    public StockReservationApiServiceClient(WebClientConfiguration config, ILog<StockReservationApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
    {
    }

    public override IStockReservationApiServiceAsyncClient Service
    {
        get { return this; }
    }

    /// <summary>
    /// Allocation returns an AllocateReservesResult. It and the two allocation variants below each
    /// have their own result type, so changing one operation's response leaves the others
    /// untouched.
    /// </summary>
    public Task<Core.Contract.Api.Response.Response<AllocateReservesResult>> AllocateReservesAsync(AllocateReservesCommand command)
    {
        var t = _httpSender.PostAsync<Core.Contract.Api.Response.Response<AllocateReservesResult>>(command, "inventory", "stockReservation", "allocateReserves"); t.ConfigureAwait(false); return t;
    }
    public Core.Contract.Api.Response.Response<AllocateReservesResult> AllocateReserves(AllocateReservesCommand command)
    {
        // The bare throw preserves the original stack trace after the warning is written.
        try { return _httpSender.Post<Core.Contract.Api.Response.Response<AllocateReservesResult>>(command, "inventory", "stockReservation", "allocateReserves"); }
        catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
    }

    /// <summary>
    /// The combined allocation is a single POST under its own operation name, not a client-side
    /// call to AllocateReserves followed by AllocateReturnReserves.
    /// </summary>
    public Task<Core.Contract.Api.Response.Response<AllocateReservesAndReturnReservesResult>> AllocateReservesAndReturnReservesAsync(AllocateReservesAndReturnReservesCommand command)
    {
        var t = _httpSender.PostAsync<Core.Contract.Api.Response.Response<AllocateReservesAndReturnReservesResult>>(command, "inventory", "stockReservation", "allocateReservesAndReturnReserves"); t.ConfigureAwait(false); return t;
    }
    public Core.Contract.Api.Response.Response<AllocateReservesAndReturnReservesResult> AllocateReservesAndReturnReserves(AllocateReservesAndReturnReservesCommand command)
    {
        try { return _httpSender.Post<Core.Contract.Api.Response.Response<AllocateReservesAndReturnReservesResult>>(command, "inventory", "stockReservation", "allocateReservesAndReturnReserves"); }
        catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
    }

    public Task<Core.Contract.Api.Response.Response<AllocateReturnReservesResult>> AllocateReturnReservesAsync(AllocateReturnReservesCommand command)
    {
        var t = _httpSender.PostAsync<Core.Contract.Api.Response.Response<AllocateReturnReservesResult>>(command, "inventory", "stockReservation", "allocateReturnReserves"); t.ConfigureAwait(false); return t;
    }
    public Core.Contract.Api.Response.Response<AllocateReturnReservesResult> AllocateReturnReserves(AllocateReturnReservesCommand command)
    {
        try { return _httpSender.Post<Core.Contract.Api.Response.Response<AllocateReturnReservesResult>>(command, "inventory", "stockReservation", "allocateReturnReserves"); }
        catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
    }

    /// <summary>
    /// ApplyAllReserves and ApplyReserves both return only a Unit envelope and differ in command
    /// type and operation name; the same holds for RevokeAllReserves and RevokeReserves below.
    /// </summary>
    public Task<Core.Contract.Api.Response.Response<Unit>> ApplyAllReservesAsync(ApplyAllReservesCommand command)
    {
        var t = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "stockReservation", "applyAllReserves"); t.ConfigureAwait(false); return t;
    }
    public Core.Contract.Api.Response.Response<Unit> ApplyAllReserves(ApplyAllReservesCommand command)
    {
        try { return _httpSender.Post<Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "stockReservation", "applyAllReserves"); }
        catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
    }

    public Task<Core.Contract.Api.Response.Response<Unit>> ApplyReservesAsync(ApplyReservesCommand command)
    {
        var t = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "stockReservation", "applyReserves"); t.ConfigureAwait(false); return t;
    }
    public Core.Contract.Api.Response.Response<Unit> ApplyReserves(ApplyReservesCommand command)
    {
        try { return _httpSender.Post<Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "stockReservation", "applyReserves"); }
        catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
    }

    /// <summary>
    /// Creating an appendix returns its own CreateReserveAppendixResult type inside the envelope.
    /// </summary>
    public Task<Core.Contract.Api.Response.Response<CreateReserveAppendixResult>> CreateReserveAppendixAsync(CreateReserveAppendixCommand command)
    {
        var t = _httpSender.PostAsync<Core.Contract.Api.Response.Response<CreateReserveAppendixResult>>(command, "inventory", "stockReservation", "createReserveAppendix"); t.ConfigureAwait(false); return t;
    }
    public Core.Contract.Api.Response.Response<CreateReserveAppendixResult> CreateReserveAppendix(CreateReserveAppendixCommand command)
    {
        try { return _httpSender.Post<Core.Contract.Api.Response.Response<CreateReserveAppendixResult>>(command, "inventory", "stockReservation", "createReserveAppendix"); }
        catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
    }

    /// <summary>
    /// This is the only method here that spells out System.Collections.Generic.IList, because this
    /// file has no using for System.Collections.Generic; adding that using would allow the shorter
    /// name.
    /// </summary>
    public Task<Core.Contract.Api.Response.Response<System.Collections.Generic.IList<StockAppendixInfo>>> GetAppendixesWithReservationsAsync(GetAppendixesWithReservationsRequest request)
    {
        var t = _httpSender.PostAsync<Core.Contract.Api.Response.Response<System.Collections.Generic.IList<StockAppendixInfo>>>(request, "inventory", "stockReservation", "getAppendixesWithReservations"); t.ConfigureAwait(false); return t;
    }
    public Core.Contract.Api.Response.Response<System.Collections.Generic.IList<StockAppendixInfo>> GetAppendixesWithReservations(GetAppendixesWithReservationsRequest request)
    {
        try { return _httpSender.Post<Core.Contract.Api.Response.Response<System.Collections.Generic.IList<StockAppendixInfo>>>(request, "inventory", "stockReservation", "getAppendixesWithReservations"); }
        catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
    }

    /// <summary>
    /// Revocation, like application, comes back as a Unit envelope, so success is read from the
    /// envelope alone.
    /// </summary>
    public Task<Core.Contract.Api.Response.Response<Unit>> RevokeAllReservesAsync(RevokeAllReservesCommand command)
    {
        var t = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "stockReservation", "revokeAllReserves"); t.ConfigureAwait(false); return t;
    }
    public Core.Contract.Api.Response.Response<Unit> RevokeAllReserves(RevokeAllReservesCommand command)
    {
        try { return _httpSender.Post<Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "stockReservation", "revokeAllReserves"); }
        catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
    }

    public Task<Core.Contract.Api.Response.Response<Unit>> RevokeReservesAsync(RevokeReservesCommand command)
    {
        var t = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "stockReservation", "revokeReserves"); t.ConfigureAwait(false); return t;
    }
    public Core.Contract.Api.Response.Response<Unit> RevokeReserves(RevokeReservesCommand command)
    {
        try { return _httpSender.Post<Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "stockReservation", "revokeReserves"); }
        catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
    }

    /// <summary>
    /// Settling returns a SettleReservesResultCode as the payload rather than Unit, so callers can
    /// branch on the code the service reports.
    /// </summary>
    public Task<Core.Contract.Api.Response.Response<SettleReservesResultCode>> SettleReservesAsync(SettleReservesCommand command)
    {
        var t = _httpSender.PostAsync<Core.Contract.Api.Response.Response<SettleReservesResultCode>>(command, "inventory", "stockReservation", "settleReserves"); t.ConfigureAwait(false); return t;
    }
    public Core.Contract.Api.Response.Response<SettleReservesResultCode> SettleReserves(SettleReservesCommand command)
    {
        // The sync settle follows the same log-and-rethrow path; an exception here means no result
        // code was received at all.
        try { return _httpSender.Post<Core.Contract.Api.Response.Response<SettleReservesResultCode>>(command, "inventory", "stockReservation", "settleReserves"); }
        catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
    }
}
