/*
 * Sends two emulated agent events to a remote HTTP service through IHttpSender, under the "pos"
 * and "agentEmulation" route segments: a barcode scan and paying the last card reader operation.
 * Each event has a task form that returns the sender's task directly. It also has a blocking form
 * that logs any exception as a warning before rethrowing it.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.PointOfSale.Web.ServiceClients;
/// <summary>
/// Represents a HTTP client for accessing AgentEmulationApiService service.
/// </summary>
internal class AgentEmulationApiServiceClient(WebClientConfiguration config, ILog<AgentEmulationApiServiceClient> log, IHttpSender httpSender) : WebClient<IAgentEmulationApiServiceAsyncClient>(config, log, httpSender)
, IAgentEmulationApiServiceAsyncClient
, IAgentEmulationApiServiceClient
{
    #region Overrides

    /// <summary>
    /// Exposes this instance as the async service interface of the WebClient base.
    /// </summary>
    public override IAgentEmulationApiServiceAsyncClient Service => this;

    #endregion

    #region IAgentEmulationApiServiceAsyncClient

    public Task<Response<Unit>> EmulateBarcodeScanningAsync(EmulateBarcodeScanningCommand command)
    {
        // The operation segment must stay identical to the one in the blocking
        // EmulateBarcodeScanning so both forms hit one endpoint.
        var postTask = _httpSender.PostAsync<Response<Unit>>(command, "pos", "agentEmulation", "emulateBarcodeScanning");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    #endregion

    #region IAgentEmulationApiServiceClient

    public Response<Unit> EmulateBarcodeScanning(EmulateBarcodeScanningCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "pos", "agentEmulation", "emulateBarcodeScanning");
        }
        catch (Exception exc)
        {
            _log.Warn(exc.ToString());
            // Rethrowing keeps the original exception and stack trace; the warning is only a
            // record, not a recovery.
            throw;
        }
    }

    #endregion

    #region IAgentEmulationApiServiceAsyncClient

    public Task<Response<Unit>> EmulatePayingLastCardReaderOperationAsync(EmulatePayingLastCardReaderOperationCommand command)
    {
        var postTask = _httpSender.PostAsync<Response<Unit>>(command, "pos", "agentEmulation", "emulatePayingLastCardReaderOperation");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    #endregion

    #region IAgentEmulationApiServiceClient

    public Response<Unit> EmulatePayingLastCardReaderOperation(EmulatePayingLastCardReaderOperationCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "pos", "agentEmulation", "emulatePayingLastCardReaderOperation");
        }
        catch (Exception exc)
        {
            // Uses the same log-and-rethrow as EmulateBarcodeScanning, so callers must still
            // handle the exception themselves.
            _log.Warn(exc.ToString());
            throw;
        }
    }

    #endregion
}
