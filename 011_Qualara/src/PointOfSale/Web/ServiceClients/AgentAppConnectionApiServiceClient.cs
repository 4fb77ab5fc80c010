/*
 * Provides a typed client for the point-of-sale agent app connection operations, forwarding each
 * command or request object to an injected HTTP sender. Every operation comes in an async and a
 * sync form, and both forms send the same object to the same three route strings. Most operations
 * post and read back a Response envelope, while the MSI and file-stream operations fetch a stream
 * with metadata. The sync forms log any exception as a warning and rethrow it. The async forms
 * have no catch, so their failures reach the caller without a warning from this class. The class
 * holds no state of its own beyond what its base keeps.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Implements the async and sync interfaces on one object, so either contract can be resolved to
/// the same instance.
/// </summary>
class AgentAppConnectionApiServiceClient : WebClient<IAgentAppConnectionApiServiceAsyncClient>,
    IAgentAppConnectionApiServiceAsyncClient, IAgentAppConnectionApiServiceClient
{
    /// <summary>
    /// The configuration, logger and sender go straight to the base class. The _log and _httpSender
    /// members used below are not declared here, so they are inherited from it.
    /// </summary>
    public AgentAppConnectionApiServiceClient(WebClientConfiguration config, ILog<AgentAppConnectionApiServiceClient> log, IHttpSender httpSender)
        : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Returns the instance itself as the async service the base exposes, so calls through Service
    /// land on the methods below.
    /// </summary>
    public override IAgentAppConnectionApiServiceAsyncClient Service => this;

    #region AgentAppConnectionApiServiceClient

    /// <summary>
    /// Returns the sender's task directly, without awaiting it. An exception thrown before the task
    /// exists, or a faulted task, passes to the caller unchanged. The three strings select the
    /// server operation and must match the sync form below.
    /// </summary>
    public Task<Response<BarCodeScanResult>> BarcodeScanAsync(BarcodeScanCommand command)
        => _httpSender.PostAsync<Response<BarCodeScanResult>>(command, "pos", "agentAppConnection",
            "barcodeScan");

    /// <summary>
    /// Blocking counterpart of BarcodeScanAsync, sending the command to the same route and reading
    /// back the same envelope type.
    /// </summary>
    public Response<BarCodeScanResult> BarcodeScan(BarcodeScanCommand command)
    {
        try
        {
            return _httpSender.Post<Response<BarCodeScanResult>>(command, "pos", "agentAppConnection", "barcodeScan");
        }
        catch (System.Exception e)
        {
            // Logs the whole exception text, including the stack trace and any inner exceptions,
            // at warning level before it leaves this client.
            _log.Warn(e.ToString());
            // A bare throw rethrows the caught exception with its original stack trace, so callers
            // still see the sender's failure rather than one raised here.
            throw;
        }
    }


    /// <summary>
    /// Posts a CPR card scan command and deserializes the reply as a Response carrying a
    /// CprCardScanResult.
    /// </summary>
    public Task<Response<CprCardScanResult>> CprCardScanAsync(CprCardScanCommand command)
        => _httpSender.PostAsync<Response<CprCardScanResult>>(command, "pos", "agentAppConnection",
            "cprCardScan");

    /// <summary>
    /// Same route and result type as the async form. The catch below only logs and rethrows, so it
    /// does not change what the caller receives.
    /// </summary>
    public Response<CprCardScanResult> CprCardScan(CprCardScanCommand command)
    {
        try
        {
            return _httpSender.Post<Response<CprCardScanResult>>(command, "pos", "agentAppConnection",
                "cprCardScan");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Asks for a direct print of a label draft, and the reply carries a
    /// DirectPrintLabelDraftResult.
    /// </summary>
    public Task<Response<DirectPrintLabelDraftResult>> DirectPrintLabelDraftAsync(DirectPrintLabelDraftCommand command)
        => _httpSender.PostAsync<Response<DirectPrintLabelDraftResult>>(command, "pos", "agentAppConnection",
            "directPrintLabelDraft");

    public Response<DirectPrintLabelDraftResult> DirectPrintLabelDraft(DirectPrintLabelDraftCommand command)
    {
        try
        {
            return _httpSender.Post<Response<DirectPrintLabelDraftResult>>(command, "pos", "agentAppConnection",
                "directPrintLabelDraft");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Unit is the result type here, so the envelope carries only the outcome and no payload.
    /// Callers inspect the Response itself to learn whether the download request succeeded.
    /// </summary>
    public Task<Response<Core.Contract.Api.Response.Result.Unit>> DownloadOutgoingPaymentAsync(DownloadOutgoingPaymentCommand command)
        => _httpSender.PostAsync<Response<Core.Contract.Api.Response.Result.Unit>>(command, "pos", "agentAppConnection",
            "downloadOutgoingPayment");

    public Response<Core.Contract.Api.Response.Result.Unit> DownloadOutgoingPayment(DownloadOutgoingPaymentCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Core.Contract.Api.Response.Result.Unit>>(command, "pos", "agentAppConnection",
                "downloadOutgoingPayment");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Like DownloadOutgoingPaymentAsync, this posts a command and returns a payload-free Unit
    /// envelope, here for the downloadReport route.
    /// </summary>
    public Task<Response<Core.Contract.Api.Response.Result.Unit>> DownloadReportAsync(DownloadReportCommand command)
        => _httpSender.PostAsync<Response<Core.Contract.Api.Response.Result.Unit>>(command, "pos", "agentAppConnection",
            "downloadReport");

    public Response<Core.Contract.Api.Response.Result.Unit> DownloadReport(DownloadReportCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Core.Contract.Api.Response.Result.Unit>>(command, "pos", "agentAppConnection",
                "downloadReport");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Uses a request rather than a command but still posts it. The reply is a list of integer
    /// profile ids, which may be empty.
    /// </summary>
    public Task<Response<List<int>>> GetConnectedAgentProfileIdsAsync(GetConnectedAgentProfileIdsRequest request)
        => _httpSender.PostAsync<Response<List<int>>>(request, "pos", "agentAppConnection",
            "getConnectedAgentProfileIds");

    /// <summary>
    /// Sync form of the profile id lookup. On an exception it logs a warning and rethrows, so no
    /// partial list is returned.
    /// </summary>
    public Response<List<int>> GetConnectedAgentProfileIds(GetConnectedAgentProfileIdsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<List<int>>>(request, "pos", "agentAppConnection",
                "getConnectedAgentProfileIds");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Uses GetStreamAsync rather than PostAsync. No result type argument is given, because the
    /// sender returns a Response wrapping a stream with metadata, not a deserialized object.
    /// </summary>
    public Task<Response<Core.Contract.Api.Streams.IStreamWithMetadata>> GetInitialMsiAsync(GetInitialMsiRequest request)
        => _httpSender.GetStreamAsync(request, "pos", "agentAppConnection",
            "getInitialMsi");

    /// <summary>
    /// Same stream fetch made synchronously. Failures are logged and rethrown like the post-based
    /// operations.
    /// </summary>
    public Response<Core.Contract.Api.Streams.IStreamWithMetadata> GetInitialMsi(GetInitialMsiRequest request)
    {
        try
        {
            return _httpSender.GetStream(request, "pos", "agentAppConnection",
                "getInitialMsi");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Fetches a file stream for opening on the agent through the same stream call used by the MSI
    /// operations.
    /// </summary>
    public Task<Response<Core.Contract.Api.Streams.IStreamWithMetadata>> GetOpenOnAgentFileStreamAsync(GetOpenOnAgentFileStreamRequest request)
        => _httpSender.GetStreamAsync(request, "pos", "agentAppConnection",
            "getOpenOnAgentFileStream");

    public Response<Core.Contract.Api.Streams.IStreamWithMetadata> GetOpenOnAgentFileStream(GetOpenOnAgentFileStreamRequest request)
    {
        try
        {
            return _httpSender.GetStream(request, "pos", "agentAppConnection",
                "getOpenOnAgentFileStream");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Fetches the update MSI as a stream. The shape matches GetInitialMsiAsync, and only the final
    /// route string differs.
    /// </summary>
    public Task<Response<Core.Contract.Api.Streams.IStreamWithMetadata>> GetUpdateMsiAsync(GetUpdateMsiRequest request)
        => _httpSender.GetStreamAsync(request, "pos", "agentAppConnection",
            "getUpdateMsi");

    public Response<Core.Contract.Api.Streams.IStreamWithMetadata> GetUpdateMsi(GetUpdateMsiRequest request)
    {
        try
        {
            return _httpSender.GetStream(request, "pos", "agentAppConnection",
                "getUpdateMsi");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Posts an agent initialization command and reads an InitAgentResult from the envelope.
    /// </summary>
    public Task<Response<InitAgentResult>> InitAgentAsync(InitAgentCommand command)
        => _httpSender.PostAsync<Response<InitAgentResult>>(command, "pos", "agentAppConnection",
            "initAgent");

    public Response<InitAgentResult> InitAgent(InitAgentCommand command)
    {
        try
        {
            return _httpSender.Post<Response<InitAgentResult>>(command, "pos", "agentAppConnection",
                "initAgent");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Reports that the agent app status was cleared. Only the outcome comes back, through a Unit
    /// envelope.
    /// </summary>
    public Task<Response<Core.Contract.Api.Response.Result.Unit>> NotifyAgentAppStatusClearedAsync(NotifyAgentAppStatusClearedCommand command)
        => _httpSender.PostAsync<Response<Core.Contract.Api.Response.Result.Unit>>(command, "pos", "agentAppConnection",
            "notifyAgentAppStatusCleared");

    public Response<Core.Contract.Api.Response.Result.Unit> NotifyAgentAppStatusCleared(NotifyAgentAppStatusClearedCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Core.Contract.Api.Response.Result.Unit>>(command, "pos", "agentAppConnection",
                "notifyAgentAppStatusCleared");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Companion to the cleared notification, sent to its own notifyAgentAppStatusSat route with
    /// the same Unit reply.
    /// </summary>
    public Task<Response<Core.Contract.Api.Response.Result.Unit>> NotifyAgentAppStatusSatAsync(NotifyAgentAppStatusSatCommand command)
        => _httpSender.PostAsync<Response<Core.Contract.Api.Response.Result.Unit>>(command, "pos", "agentAppConnection",
            "notifyAgentAppStatusSat");

    public Response<Core.Contract.Api.Response.Result.Unit> NotifyAgentAppStatusSat(NotifyAgentAppStatusSatCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Core.Contract.Api.Response.Result.Unit>>(command, "pos", "agentAppConnection",
                "notifyAgentAppStatusSat");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Tells the server that an outgoing payment file was not saved. The reply carries no payload.
    /// </summary>
    public Task<Response<Core.Contract.Api.Response.Result.Unit>> NotifyOutgoingPaymentFileNotSavedAsync(NotifyOutgoingPaymentFileNotSavedCommand command)
        => _httpSender.PostAsync<Response<Core.Contract.Api.Response.Result.Unit>>(command, "pos", "agentAppConnection",
            "notifyOutgoingPaymentFileNotSaved");

    public Response<Core.Contract.Api.Response.Result.Unit> NotifyOutgoingPaymentFileNotSaved(NotifyOutgoingPaymentFileNotSavedCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Core.Contract.Api.Response.Result.Unit>>(command, "pos", "agentAppConnection",
                "notifyOutgoingPaymentFileNotSaved");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Sends an open-file command for the agent. The file content itself is fetched separately
    /// through GetOpenOnAgentFileStream.
    /// </summary>
    public Task<Response<Core.Contract.Api.Response.Result.Unit>> OpenFileOnAgentAsync(OpenFileOnAgentCommand command)
        => _httpSender.PostAsync<Response<Core.Contract.Api.Response.Result.Unit>>(command, "pos", "agentAppConnection",
            "openFileOnAgent");

    public Response<Core.Contract.Api.Response.Result.Unit> OpenFileOnAgent(OpenFileOnAgentCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Core.Contract.Api.Response.Result.Unit>>(command, "pos", "agentAppConnection",
                "openFileOnAgent");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Posts an open-media-item command, and the reply carries no payload.
    /// </summary>
    public Task<Response<Core.Contract.Api.Response.Result.Unit>> OpenMediaItemOnAgentAsync(OpenMediaItemOnAgentCommand command)
        => _httpSender.PostAsync<Response<Core.Contract.Api.Response.Result.Unit>>(command, "pos", "agentAppConnection",
            "openMediaItemOnAgent");

    public Response<Core.Contract.Api.Response.Result.Unit> OpenMediaItemOnAgent(OpenMediaItemOnAgentCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Core.Contract.Api.Response.Result.Unit>>(command, "pos", "agentAppConnection",
                "openMediaItemOnAgent");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Requests a printout of the last card transaction and receives only a Unit envelope.
    /// </summary>
    public Task<Response<Core.Contract.Api.Response.Result.Unit>> PrintLastCardTransactionAsync(PrintLastCardTransactionCommand command)
        => _httpSender.PostAsync<Response<Core.Contract.Api.Response.Result.Unit>>(command, "pos", "agentAppConnection",
            "printLastCardTransaction");

    public Response<Core.Contract.Api.Response.Result.Unit> PrintLastCardTransaction(PrintLastCardTransactionCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Core.Contract.Api.Response.Result.Unit>>(command, "pos", "agentAppConnection",
                "printLastCardTransaction");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Unlike the other print operations, this returns a CommandResult parameterized by
    /// PrintMediaItemResultCode, so the reply can carry a specific result code besides the
    /// envelope.
    /// </summary>
    public Task<Response<Core.Contract.Api.Response.Result.CommandResult<PrintMediaItemResultCode>>> PrintMediaItemAsync(PrintMediaItemCommand command)
        => _httpSender.PostAsync<Response<Core.Contract.Api.Response.Result.CommandResult<PrintMediaItemResultCode>>>(command, "pos", "agentAppConnection",
            "printMediaItem");

    public Response<Core.Contract.Api.Response.Result.CommandResult<PrintMediaItemResultCode>> PrintMediaItem(PrintMediaItemCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Core.Contract.Api.Response.Result.CommandResult<PrintMediaItemResultCode>>>(command, "pos", "agentAppConnection",
                "printMediaItem");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Posts a report print command and receives a Unit envelope.
    /// </summary>
    public Task<Response<Core.Contract.Api.Response.Result.Unit>> PrintReportsAsync(PrintReportsCommand command)
        => _httpSender.PostAsync<Response<Core.Contract.Api.Response.Result.Unit>>(command, "pos", "agentAppConnection",
            "printReports");

    public Response<Core.Contract.Api.Response.Result.Unit> PrintReports(PrintReportsCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Core.Contract.Api.Response.Result.Unit>>(command, "pos", "agentAppConnection",
                "printReports");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Posts a shipment label print command with the same Unit reply as PrintReportsAsync.
    /// </summary>
    public Task<Response<Core.Contract.Api.Response.Result.Unit>> PrintShipmentLabelsAsync(PrintShipmentLabelsCommand command)
        => _httpSender.PostAsync<Response<Core.Contract.Api.Response.Result.Unit>>(command, "pos", "agentAppConnection",
            "printShipmentLabels");

    public Response<Core.Contract.Api.Response.Result.Unit> PrintShipmentLabels(PrintShipmentLabelsCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Core.Contract.Api.Response.Result.Unit>>(command, "pos", "agentAppConnection",
                "printShipmentLabels");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Registers an app instance with the server. The reply carries only the outcome.
    /// </summary>
    public Task<Response<Core.Contract.Api.Response.Result.Unit>> RegisterAppInstanceAsync(RegisterAppInstanceCommand command)
        => _httpSender.PostAsync<Response<Core.Contract.Api.Response.Result.Unit>>(command, "pos", "agentAppConnection",
            "registerAppInstance");

    /// <summary>
    /// Blocking registration call, with the same warn-then-rethrow handling as every other sync
    /// operation in this client.
    /// </summary>
    public Response<Core.Contract.Api.Response.Result.Unit> RegisterAppInstance(RegisterAppInstanceCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Core.Contract.Api.Response.Result.Unit>>(command, "pos", "agentAppConnection",
                "registerAppInstance");
        }
        catch (System.Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    #endregion
}
