/*
 * Declares the asynchronous agent-app connection client, which extends
 * IAgentAppConnectionApiServiceClient. Every method takes one command or request object and
 * returns a Task of Response, so callers await the call and then unwrap the Response. The methods
 * cover scanning, printing, opening files and media on the agent, Msi downloads, status
 * notifications and app registration.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IAgentAppConnectionApiServiceAsyncClient : IAgentAppConnectionApiServiceClient
{
    /// <summary>
    /// Returns a BarCodeScanResult; separately, the BarCodeScanResultCode enum lists Succcess,
    /// AgentNotConnected, ClientsNotConnected and Error.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<BarCodeScanResult>> BarcodeScanAsync(BarcodeScanCommand command);

    [MustUseReturnValue]
    Task<Response<CprCardScanResult>> CprCardScanAsync(CprCardScanCommand command);

    [MustUseReturnValue]
    Task<Response<DirectPrintLabelDraftResult>> DirectPrintLabelDraftAsync(DirectPrintLabelDraftCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> DownloadOutgoingPaymentAsync(DownloadOutgoingPaymentCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> DownloadReportAsync(DownloadReportCommand command);

    [MustUseReturnValue]
    Task<Response<List<int>>> GetConnectedAgentProfileIdsAsync(GetConnectedAgentProfileIdsRequest request);

    /// <summary>
    /// GetInitialMsiAsync and GetUpdateMsiAsync are separate calls, and each returns an
    /// IStreamWithMetadata inside the Response.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IStreamWithMetadata>> GetInitialMsiAsync(GetInitialMsiRequest request);

    [MustUseReturnValue]
    Task<Response<IStreamWithMetadata>> GetOpenOnAgentFileStreamAsync(GetOpenOnAgentFileStreamRequest request);

    [MustUseReturnValue]
    Task<Response<IStreamWithMetadata>> GetUpdateMsiAsync(GetUpdateMsiRequest request);

    [MustUseReturnValue]
    Task<Response<InitAgentResult>> InitAgentAsync(InitAgentCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> NotifyAgentAppStatusClearedAsync(NotifyAgentAppStatusClearedCommand command);

    /// <summary>
    /// Paired with NotifyAgentAppStatusClearedAsync; both return Unit, so the Response itself is
    /// the only result.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<Unit>> NotifyAgentAppStatusSatAsync(NotifyAgentAppStatusSatCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> NotifyOutgoingPaymentFileNotSavedAsync(NotifyOutgoingPaymentFileNotSavedCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> OpenFileOnAgentAsync(OpenFileOnAgentCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> OpenMediaItemOnAgentAsync(OpenMediaItemOnAgentCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> PrintLastCardTransactionAsync(PrintLastCardTransactionCommand command);

    /// <summary>
    /// The only method here whose outcome code, PrintMediaItemResultCode, is nested in a
    /// CommandResult inside the Response, so it has two layers to unwrap.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<CommandResult<PrintMediaItemResultCode>>> PrintMediaItemAsync(PrintMediaItemCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> PrintReportsAsync(PrintReportsCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> PrintShipmentLabelsAsync(PrintShipmentLabelsCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> RegisterAppInstanceAsync(RegisterAppInstanceCommand command);
}
