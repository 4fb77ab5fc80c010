/*
 * Declares client contracts for calling the point-of-sale API services: balance report layouts,
 * agent profiles, agent instances, agent emulation, agent app connection, agent client connection
 * and card reader operations. Each service has a synchronous interface whose methods take a single
 * request or command object and return a Response wrapper. All but the agent app connection
 * service also have an Async interface that inherits the synchronous one and adds Task-returning
 * twins with the same parameter and payload types. Because of that inheritance, a class
 * implementing an Async interface must implement both forms, and a caller holding the Async type
 * may use either. Every member carries MustUseReturnValue.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;

namespace Qualara.PointOfSale.Web.ServiceClients {
    /// <summary>
    /// Returns a bool payload for the existence check and the layout list as
    /// Response&lt;IList&lt;...&gt;&gt;, not the ResponseList wrapper that other contracts here use
    /// for list results.
    /// </summary>
    public interface IBalanceReportLayoutsApiServiceClient {
        [MustUseReturnValue]
        Response<bool> CheckBalanceReportLayoutsExist(CheckBalanceReportLayoutsExistRequest request);
        [MustUseReturnValue]
        Response<IList<BalanceReportLayout>> GetAllBalanceReportLayouts(GetAllBalanceReportLayoutsRequest request);
    }

    /// <summary>
    /// Adds Task-returning forms of both layout calls with the same request and payload types; an
    /// implementer must still supply the two inherited synchronous members.
    /// </summary>
    public interface IBalanceReportLayoutsApiServiceAsyncClient: IBalanceReportLayoutsApiServiceClient {
        [MustUseReturnValue]
        Task<Response<bool>> CheckBalanceReportLayoutsExistAsync(CheckBalanceReportLayoutsExistRequest request);
        [MustUseReturnValue]
        Task<Response<IList<BalanceReportLayout>>> GetAllBalanceReportLayoutsAsync(GetAllBalanceReportLayoutsRequest request);
    }

    /// <summary>
    /// Mixes payload shapes: single lookups come back inside GetResult&lt;T&gt;, the list query as
    /// ResponseList, deletion as a DeleteResultCode, creation as an int and update as Unit, so
    /// callers read a different shape for each member.
    /// </summary>
    public interface IAgentProfileApiServiceClient {
        [MustUseReturnValue]
        Response<bool> CheckAnyPaymentTerminalEnabledForAgentProfile(CheckAnyPaymentTerminalEnabledForAgentProfileRequest request);
        [MustUseReturnValue]
        Response<int> CreateAgentProfile(CreateAgentProfileCommand command);
        [MustUseReturnValue]
        Response<DeleteResultCode> DeleteAgentProfile(DeleteAgentProfileCommand command);
        [MustUseReturnValue]
        Response<GetResult<AgentProfileListItem>> GetAgentProfileListItem(GetAgentProfileListItemRequest request);
        /// <summary>
        /// Unlike GetAgentProfileListItem, which wraps one item in GetResult inside Response, this
        /// returns ResponseList directly rather than a Response of a list.
        /// </summary>
        [MustUseReturnValue]
        ResponseList<AgentProfileListItem> GetAgentProfileListItems(GetAgentProfileListItemsRequest request);
        [MustUseReturnValue]
        Response<GetResult<AgentProfileModel>> GetAgentProfileModel(GetAgentProfileModelRequest request);
        /// <summary>
        /// Takes its own request type and yields CreateAgentProfileModel, a type separate from the
        /// AgentProfileModel returned just above.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<CreateAgentProfileModel>> GetCreateAgentProfileModel(GetCreateAgentProfileModelRequest request);
        /// <summary>
        /// Returns Unit, so a successful update carries no payload beyond the Response itself.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> UpdateAgentProfile(UpdateAgentProfileCommand command);
    }

    /// <summary>
    /// Has one Task-returning method per synchronous profile member, and each keeps its
    /// counterpart's wrapped result type, including ResponseList for the list query.
    /// </summary>
    public interface IAgentProfileApiServiceAsyncClient: IAgentProfileApiServiceClient {
        [MustUseReturnValue]
        Task<Response<bool>> CheckAnyPaymentTerminalEnabledForAgentProfileAsync(CheckAnyPaymentTerminalEnabledForAgentProfileRequest request);
        [MustUseReturnValue]
        Task<Response<int>> CreateAgentProfileAsync(CreateAgentProfileCommand command);
        [MustUseReturnValue]
        Task<Response<DeleteResultCode>> DeleteAgentProfileAsync(DeleteAgentProfileCommand command);
        [MustUseReturnValue]
        Task<Response<GetResult<AgentProfileListItem>>> GetAgentProfileListItemAsync(GetAgentProfileListItemRequest request);
        [MustUseReturnValue]
        Task<ResponseList<AgentProfileListItem>> GetAgentProfileListItemsAsync(GetAgentProfileListItemsRequest request);
        [MustUseReturnValue]
        Task<Response<GetResult<AgentProfileModel>>> GetAgentProfileModelAsync(GetAgentProfileModelRequest request);
        [MustUseReturnValue]
        Task<Response<GetResult<CreateAgentProfileModel>>> GetCreateAgentProfileModelAsync(GetCreateAgentProfileModelRequest request);
        [MustUseReturnValue]
        Task<Response<Unit>> UpdateAgentProfileAsync(UpdateAgentProfileCommand command);
    }

    /// <summary>
    /// Besides create, delete and the two lookups, exposes agent logs in two ways: RequestAgentLog
    /// yields an AgentLogResult and GetAgentLogFileStream yields the content as an
    /// IStreamWithMetadata.
    /// </summary>
    public interface IAgentInstanceApiServiceClient {
        [MustUseReturnValue]
        Response<int> CreateAgentInstance(CreateAgentInstanceCommand command);
        [MustUseReturnValue]
        Response<DeleteResultCode> DeleteAgentInstance(DeleteAgentInstanceCommand command);
        [MustUseReturnValue]
        Response<GetResult<AgentInstanceListItem>> GetAgentInstanceListItem(GetAgentInstanceListItemRequest request);
        [MustUseReturnValue]
        ResponseList<AgentInstanceListItem> GetAgentInstanceListItems(GetAgentInstanceListItemsRequest request);
        /// <summary>
        /// Returns file content as IStreamWithMetadata inside a Response, the same shape used by
        /// the installer and open-on-agent members of the app connection contract.
        /// </summary>
        [MustUseReturnValue]
        Response<IStreamWithMetadata> GetAgentLogFileStream(GetAgentLogFileStreamRequest request);
        [MustUseReturnValue]
        Response<AgentLogResult> RequestAgentLog(RequestAgentLogCommand command);
    }

    /// <summary>
    /// Besides Async twins of all six synchronous members, adds UploadAgentLogAsync, which has no
    /// synchronous form in the base interface, so code typed only as IAgentInstanceApiServiceClient
    /// cannot call it.
    /// </summary>
    public interface IAgentInstanceApiServiceAsyncClient: IAgentInstanceApiServiceClient {
        [MustUseReturnValue]
        Task<Response<int>> CreateAgentInstanceAsync(CreateAgentInstanceCommand command);
        [MustUseReturnValue]
        Task<Response<DeleteResultCode>> DeleteAgentInstanceAsync(DeleteAgentInstanceCommand command);
        [MustUseReturnValue]
        Task<Response<GetResult<AgentInstanceListItem>>> GetAgentInstanceListItemAsync(GetAgentInstanceListItemRequest request);
        [MustUseReturnValue]
        Task<ResponseList<AgentInstanceListItem>> GetAgentInstanceListItemsAsync(GetAgentInstanceListItemsRequest request);
        [MustUseReturnValue]
        Task<Response<IStreamWithMetadata>> GetAgentLogFileStreamAsync(GetAgentLogFileStreamRequest request);
        [MustUseReturnValue]
        Task<Response<AgentLogResult>> RequestAgentLogAsync(RequestAgentLogCommand command);
        /// <summary>
        /// Reachable only through this Async interface; it returns Unit, so the Response alone
        /// tells the caller whether the upload went through.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> UploadAgentLogAsync(UploadAgentLogCommand command);
    }

    /// <summary>
    /// Both emulation calls return Unit, so the caller learns only whether the Response reports
    /// success.
    /// </summary>
    public interface IAgentEmulationApiServiceClient {
        [MustUseReturnValue]
        Response<Unit> EmulateBarcodeScanning(EmulateBarcodeScanningCommand command);
        [MustUseReturnValue]
        Response<Unit> EmulatePayingLastCardReaderOperation(EmulatePayingLastCardReaderOperationCommand command);
    }

    /// <summary>
    /// Task-returning twins of the two emulation calls with identical command types.
    /// </summary>
    public interface IAgentEmulationApiServiceAsyncClient: IAgentEmulationApiServiceClient {
        [MustUseReturnValue]
        Task<Response<Unit>> EmulateBarcodeScanningAsync(EmulateBarcodeScanningCommand command);
        [MustUseReturnValue]
        Task<Response<Unit>> EmulatePayingLastCardReaderOperationAsync(EmulatePayingLastCardReaderOperationCommand command);
    }

    /// <summary>
    /// The widest contract in this file with nineteen members, and it has no Async extension here,
    /// so every call through it returns only after the Response is available.
    /// </summary>
    public interface IAgentAppConnectionApiServiceClient {
        [MustUseReturnValue]
        Response<BarCodeScanResult> BarcodeScan(BarcodeScanCommand command);
        [MustUseReturnValue]
        Response<CprCardScanResult> CprCardScan(CprCardScanCommand command);
        [MustUseReturnValue]
        Response<DirectPrintLabelDraftResult> DirectPrintLabelDraft(DirectPrintLabelDraftCommand command);
        [MustUseReturnValue]
        Response<Unit> DownloadOutgoingPayment(DownloadOutgoingPaymentCommand command);
        [MustUseReturnValue]
        Response<Unit> DownloadReport(DownloadReportCommand command);
        /// <summary>
        /// Returns a concrete List&lt;int&gt;, where other contracts here use IList, ResponseList
        /// or a list of KeyedResult for their list payloads.
        /// </summary>
        [MustUseReturnValue]
        Response<List<int>> GetConnectedAgentProfileIds(GetConnectedAgentProfileIdsRequest request);
        /// <summary>
        /// This and the two other stream members here all return IStreamWithMetadata, so installer
        /// downloads and files opened on the agent arrive in one shape.
        /// </summary>
        [MustUseReturnValue]
        Response<IStreamWithMetadata> GetInitialMsi(GetInitialMsiRequest request);
        [MustUseReturnValue]
        Response<IStreamWithMetadata> GetOpenOnAgentFileStream(GetOpenOnAgentFileStreamRequest request);
        [MustUseReturnValue]
        Response<IStreamWithMetadata> GetUpdateMsi(GetUpdateMsiRequest request);
        [MustUseReturnValue]
        Response<InitAgentResult> InitAgent(InitAgentCommand command);
        [MustUseReturnValue]
        Response<Unit> NotifyAgentAppStatusCleared(NotifyAgentAppStatusClearedCommand command);
        [MustUseReturnValue]
        Response<Unit> NotifyAgentAppStatusSat(NotifyAgentAppStatusSatCommand command);
        [MustUseReturnValue]
        Response<Unit> NotifyOutgoingPaymentFileNotSaved(NotifyOutgoingPaymentFileNotSavedCommand command);
        [MustUseReturnValue]
        Response<Unit> OpenMediaItemOnAgent(OpenMediaItemOnAgentCommand command);
        [MustUseReturnValue]
        Response<Unit> PrintLastCardTransaction(PrintLastCardTransactionCommand command);
        /// <summary>
        /// The only member in this file whose payload is CommandResult&lt;T&gt;; the
        /// PrintMediaItemResultCode inside it adds a second outcome level beneath the Response, so
        /// a result can be read at both levels.
        /// </summary>
        [MustUseReturnValue]
        Response<CommandResult<PrintMediaItemResultCode>> PrintMediaItem(PrintMediaItemCommand command);
        [MustUseReturnValue]
        Response<Unit> PrintReports(PrintReportsCommand command);
        [MustUseReturnValue]
        Response<Unit> PrintShipmentLabels(PrintShipmentLabelsCommand command);
        [MustUseReturnValue]
        Response<Unit> RegisterAppInstance(RegisterAppInstanceCommand command);
    }

    /// <summary>
    /// Connecting returns an AgentConnectionResult, the two disconnect calls return Unit, the
    /// profile lookup wraps AgentProfile in GetResult, and descriptors come back as a plain List.
    /// </summary>
    public interface IAgentClientConnectionApiServiceClient {
        [MustUseReturnValue]
        Response<AgentConnectionResult> ConnectToLocalAgent(ConnectToLocalAgentCommand command);
        [MustUseReturnValue]
        Response<Unit> DisconnectAgentFromClients(DisconnectAgentFromClientsCommand command);
        [MustUseReturnValue]
        Response<Unit> DisconnectFromLocalAgent(DisconnectFromLocalAgentCommand command);
        [MustUseReturnValue]
        Response<AgentConnectionInfo> GetAgentConnectionInfo(GetAgentConnectionInfoRequest request);
        [MustUseReturnValue]
        Response<GetResult<AgentProfile>> GetAgentProfile(GetAgentProfileRequest request);
        [MustUseReturnValue]
        Response<List<AgentProfileDescriptor>> GetAgentProfileDescriptors(GetAgentProfileDescriptorsRequest request);
    }

    /// <summary>
    /// Task-returning twins with the same command, request and payload types as the six synchronous
    /// connection members.
    /// </summary>
    public interface IAgentClientConnectionApiServiceAsyncClient: IAgentClientConnectionApiServiceClient {
        [MustUseReturnValue]
        Task<Response<AgentConnectionResult>> ConnectToLocalAgentAsync(ConnectToLocalAgentCommand command);
        [MustUseReturnValue]
        Task<Response<Unit>> DisconnectAgentFromClientsAsync(DisconnectAgentFromClientsCommand command);
        [MustUseReturnValue]
        Task<Response<Unit>> DisconnectFromLocalAgentAsync(DisconnectFromLocalAgentCommand command);
        [MustUseReturnValue]
        Task<Response<AgentConnectionInfo>> GetAgentConnectionInfoAsync(GetAgentConnectionInfoRequest request);
        [MustUseReturnValue]
        Task<Response<GetResult<AgentProfile>>> GetAgentProfileAsync(GetAgentProfileRequest request);
        [MustUseReturnValue]
        Task<Response<List<AgentProfileDescriptor>>> GetAgentProfileDescriptorsAsync(GetAgentProfileDescriptorsRequest request);
    }

    /// <summary>
    /// Fifteen card reader members, most returning Unit; only cancel-latest, lookup by identifier,
    /// the operations list and register-failed carry a payload.
    /// </summary>
    public interface ICardReaderApiServiceClient {
        [MustUseReturnValue]
        Response<Unit> AddSettlementCardReaderStatusEntry(AddSettlementCardReaderStatusEntryCommand command);
        [MustUseReturnValue]
        Response<Unit> CancelCardReaderOperation(CancelCardReaderOperationCommand command);
        [MustUseReturnValue]
        Response<CancelLatestCardTransactionResult> CancelLatestCardTransaction(CancelLatestCardTransactionCommand command);
        [MustUseReturnValue]
        Response<Unit> CompleteCardReaderOperation(CompleteCardReaderOperationCommand command);
        /// <summary>
        /// The abort is split into two commands, RequestAbortCardReaderOperation and this
        /// confirmation, each returning Unit, so each has its own Response to check.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> ConfirmAbortCardReaderOperation(ConfirmAbortCardReaderOperationCommand command);
        [MustUseReturnValue]
        Response<GetResult<CardReaderOperation>> GetCardReaderOperationByIdentifier(GetCardReaderOperationByIdentifierRequest request);
        /// <summary>
        /// Each list entry is a KeyedResult pairing an int key with a CardReaderOperation, unlike
        /// the single lookup above, which wraps its operation in GetResult.
        /// </summary>
        [MustUseReturnValue]
        Response<List<KeyedResult<int, CardReaderOperation>>> GetCardReaderOperations(GetCardReaderOperationsRequest request);
        [MustUseReturnValue]
        Response<Unit> NotifySettlementCardReaderFlowCompleted(NotifySettlementCardReaderFlowCompletedCommand command);
        [MustUseReturnValue]
        Response<Unit> NotifySettlementCardReaderFlowFailed(NotifySettlementCardReaderFlowFailedCommand command);
        [MustUseReturnValue]
        Response<Unit> ProcessCardSignatureCheckResult(ProcessCardSignatureCheckResultCommand command);
        [MustUseReturnValue]
        Response<RegisterCardReaderOperationFailedResult> RegisterCardReaderOperationFailed(RegisterCardReaderOperationFailedCommand command);
        [MustUseReturnValue]
        Response<Unit> ReprintReceipt(ReprintReceiptCommand command);
        [MustUseReturnValue]
        Response<Unit> RequestAbortCardReaderOperation(RequestAbortCardReaderOperationCommand command);
        [MustUseReturnValue]
        Response<Unit> RequestCheckCardSignature(RequestCheckCardSignatureCommand command);
        [MustUseReturnValue]
        Response<Unit> UpdateCardReaderOperationStatus(UpdateCardReaderOperationStatusCommand command);
    }

    /// <summary>
    /// Async twin of all fifteen card reader members, keeping each counterpart's parameter and
    /// payload type, so the Async type exposes thirty members once the inherited ones are counted.
    /// </summary>
    public interface ICardReaderApiServiceAsyncClient: ICardReaderApiServiceClient {
        [MustUseReturnValue]
        Task<Response<Unit>> AddSettlementCardReaderStatusEntryAsync(AddSettlementCardReaderStatusEntryCommand command);
        [MustUseReturnValue]
        Task<Response<Unit>> CancelCardReaderOperationAsync(CancelCardReaderOperationCommand command);
        [MustUseReturnValue]
        Task<Response<CancelLatestCardTransactionResult>> CancelLatestCardTransactionAsync(CancelLatestCardTransactionCommand command);
        [MustUseReturnValue]
        Task<Response<Unit>> CompleteCardReaderOperationAsync(CompleteCardReaderOperationCommand command);
        [MustUseReturnValue]
        Task<Response<Unit>> ConfirmAbortCardReaderOperationAsync(ConfirmAbortCardReaderOperationCommand command);
        [MustUseReturnValue]
        Task<Response<GetResult<CardReaderOperation>>> GetCardReaderOperationByIdentifierAsync(GetCardReaderOperationByIdentifierRequest request);
        /// <summary>
        /// Same KeyedResult list shape as the synchronous form, now inside Task and Response, so a
        /// caller awaits the task and unwraps the Response before reaching the operations.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<List<KeyedResult<int, CardReaderOperation>>>> GetCardReaderOperationsAsync(GetCardReaderOperationsRequest request);
        [MustUseReturnValue]
        Task<Response<Unit>> NotifySettlementCardReaderFlowCompletedAsync(NotifySettlementCardReaderFlowCompletedCommand command);
        [MustUseReturnValue]
        Task<Response<Unit>> NotifySettlementCardReaderFlowFailedAsync(NotifySettlementCardReaderFlowFailedCommand command);
        [MustUseReturnValue]
        Task<Response<Unit>> ProcessCardSignatureCheckResultAsync(ProcessCardSignatureCheckResultCommand command);
        [MustUseReturnValue]
        Task<Response<RegisterCardReaderOperationFailedResult>> RegisterCardReaderOperationFailedAsync(RegisterCardReaderOperationFailedCommand command);
        [MustUseReturnValue]
        Task<Response<Unit>> ReprintReceiptAsync(ReprintReceiptCommand command);
        [MustUseReturnValue]
        Task<Response<Unit>> RequestAbortCardReaderOperationAsync(RequestAbortCardReaderOperationCommand command);
        [MustUseReturnValue]
        Task<Response<Unit>> RequestCheckCardSignatureAsync(RequestCheckCardSignatureCommand command);
        [MustUseReturnValue]
        Task<Response<Unit>> UpdateCardReaderOperationStatusAsync(UpdateCardReaderOperationStatusCommand command);
    }
}
