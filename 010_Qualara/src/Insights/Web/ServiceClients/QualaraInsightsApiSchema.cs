/*
 * Declares the insights client contract: enums for assistant chat and Power BI outcomes, two model
 * interfaces that each require a settable Kind, constant classes, and three pairs of service
 * client interfaces for assistant chats, Power BI integration settings and Power BI reports. In
 * each pair the async interface inherits the synchronous one and repeats every operation with a
 * Task return and an Async suffix. An implementer of the async side must therefore supply both
 * forms, and code typed to the synchronous interface accepts either. Every operation takes a
 * single command or request object, returns its result wrapped in Response<T> and is marked
 * MustUseReturnValue.
 */
namespace Qualara.Insights.Web.ServiceClients
{
    using System;
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;

    /// <summary>
    /// Members and numbers match RejectAssistantProposalResultCode exactly.
    /// SendAssistantChatMessageResultCode has AnotherChatStepInProgress at 2 instead of 3, so the
    /// three cannot share one numeric mapping.
    /// </summary>
    public enum ApproveAssistantProposalResultCode {
        Success = 1,

        NoPendingProposal = 2,

        AnotherChatStepInProgress = 3,
    }

    public enum AssistantAutoSettlementMode {
        OpenPost = 1,

        Full = 2,
    }

    public enum AssistantChatStepState {
        InProgress = 1,

        Processed = 2,

        Failed = 3,

        Draft = 4,
    }

    /// <summary>
    /// Members 1 to 6 line up with AssistantProposalKind, but that enum inserts InvoicePayment at
    /// 7, so AutoSettlement is 7 here and 8 there. Convert between the two by name: casting the
    /// proposal's AutoSettlement (8) gives an undeclared create-result value.
    /// </summary>
    public enum AssistantCreateResultKind {
        PurchaseOrder = 1,

        DraftEntry = 2,

        SalesOrder = 3,

        Quote = 4,

        Invoice = 5,

        PurchaseInvoice = 6,

        AutoSettlement = 7,
    }

    public static class AssistantMessageTypes {
        public const string IntermediateReply = "AssistantIntermediateReply";
    }

    public enum AssistantProposalKind {
        PurchaseOrder = 1,

        DraftEntry = 2,

        SalesOrder = 3,

        Quote = 4,

        Invoice = 5,

        PurchaseInvoice = 6,

        InvoicePayment = 7,

        AutoSettlement = 8,
    }

    public enum GetPowerBiServerReportsResultCode {
        Success = 1,

        IntegrationSettingsNotExists = 2,

        PowerBiAuthenticationFailed = 3,
    }

    public enum GetPowerBiServerWorkspacesResultCode {
        Success = 1,

        PowerBiAuthenticationFailed = 2,
    }

    /// <summary>
    /// Each method here pairs with the same-named synchronous method on IAssistantApiServiceClient,
    /// taking the same argument and wrapping the same Response&lt;T&gt; in a Task. An operation
    /// added to one interface needs its twin in the other for the pair to stay aligned.
    /// </summary>
    public interface IAssistantApiServiceAsyncClient : IAssistantApiServiceClient {
        [MustUseReturnValue]
        global::System.Threading.Tasks.Task<Response<ApproveAssistantProposalResult>> ApproveAssistantProposalAsync(ApproveAssistantProposalCommand command);

        [MustUseReturnValue]
        global::System.Threading.Tasks.Task<Response<CreateResult>> CreateAssistantChatAsync(CreateAssistantChatCommand command);

        [MustUseReturnValue]
        global::System.Threading.Tasks.Task<Response<GetResult<AssistantChatStepModel>>> GetAssistantChatStepAsync(GetAssistantChatStepRequest request);

        [MustUseReturnValue]
        global::System.Threading.Tasks.Task<Response<RejectAssistantProposalResult>> RejectAssistantProposalAsync(RejectAssistantProposalCommand command);

        [MustUseReturnValue]
        global::System.Threading.Tasks.Task<Response<SendAssistantChatMessageResult>> SendAssistantChatMessageAsync(SendAssistantChatMessageCommand command);
    }

    public interface IAssistantApiServiceClient {
        [MustUseReturnValue]
        Response<ApproveAssistantProposalResult> ApproveAssistantProposal(ApproveAssistantProposalCommand command);

        [MustUseReturnValue]
        Response<CreateResult> CreateAssistantChat(CreateAssistantChatCommand command);

        [MustUseReturnValue]
        Response<GetResult<AssistantChatStepModel>> GetAssistantChatStep(GetAssistantChatStepRequest request);

        [MustUseReturnValue]
        Response<RejectAssistantProposalResult> RejectAssistantProposal(RejectAssistantProposalCommand command);

        [MustUseReturnValue]
        Response<SendAssistantChatMessageResult> SendAssistantChatMessage(SendAssistantChatMessageCommand command);
    }

    /// <summary>
    /// The interface requires a setter as well as a getter, so every implementation must let Kind
    /// be assigned. Its type, AssistantCreateResultKind, has no InvoicePayment member.
    /// </summary>
    public interface IAssistantCreateResult : IPolymorphicModel {
        AssistantCreateResultKind Kind { get; set; }
    }

    /// <summary>
    /// Like IAssistantCreateResult, this requires a settable Kind, here typed to
    /// AssistantProposalKind with its eight members.
    /// </summary>
    public interface IAssistantProposal : IPolymorphicModel {
        AssistantProposalKind Kind { get; set; }
    }

    /// <summary>
    /// The synchronous base declares the same seven operations without Task.
    /// GetRefreshedPowerBiReportEmbedTokenAsync and GetPowerBiReportEmbedDataAsync return different
    /// result types, and their result code enums differ by one member.
    /// </summary>
    public interface IPowerBiIntegrationApiServiceAsyncClient : IPowerBiIntegrationApiServiceClient {
        [MustUseReturnValue]
        global::System.Threading.Tasks.Task<Response<CreateResult>> CreatePowerBiIntegrationSettingsAsync(CreatePowerBiIntegrationSettingsCommand command);

        [MustUseReturnValue]
        global::System.Threading.Tasks.Task<Response<GetResult<PowerBiIntegrationSettings>>> GetPowerBiIntegrationSettingsForAccountingMetadataAsync(GetPowerBiIntegrationSettingsForAccountingMetadataRequest request);

        [MustUseReturnValue]
        global::System.Threading.Tasks.Task<Response<PowerBiReportEmbedDataResult>> GetPowerBiReportEmbedDataAsync(GetPowerBiReportEmbedDataRequest request);

        [MustUseReturnValue]
        global::System.Threading.Tasks.Task<Response<GetPowerBiServerReportsResult>> GetPowerBiServerReportsAsync(GetPowerBiServerReportsRequest request);

        [MustUseReturnValue]
        global::System.Threading.Tasks.Task<Response<GetPowerBiServerWorkspacesResult>> GetPowerBiServerWorkspacesAsync(GetPowerBiServerWorkspacesRequest request);

        [MustUseReturnValue]
        global::System.Threading.Tasks.Task<Response<PowerBiReportEmbedTokenResult>> GetRefreshedPowerBiReportEmbedTokenAsync(GetRefreshedPowerBiReportEmbedTokenRequest request);

        /// <summary>
        /// Returns Response&lt;Unit&gt;, so the outcome is read from the Response wrapper alone,
        /// with no payload to inspect.
        /// </summary>
        [MustUseReturnValue]
        global::System.Threading.Tasks.Task<Response<Unit>> UpdatePowerBiIntegrationSettingsAsync(UpdatePowerBiIntegrationSettingsCommand command);
    }

    public interface IPowerBiIntegrationApiServiceClient {
        [MustUseReturnValue]
        Response<CreateResult> CreatePowerBiIntegrationSettings(CreatePowerBiIntegrationSettingsCommand command);

        [MustUseReturnValue]
        Response<GetResult<PowerBiIntegrationSettings>> GetPowerBiIntegrationSettingsForAccountingMetadata(GetPowerBiIntegrationSettingsForAccountingMetadataRequest request);

        [MustUseReturnValue]
        Response<PowerBiReportEmbedDataResult> GetPowerBiReportEmbedData(GetPowerBiReportEmbedDataRequest request);

        [MustUseReturnValue]
        Response<GetPowerBiServerReportsResult> GetPowerBiServerReports(GetPowerBiServerReportsRequest request);

        [MustUseReturnValue]
        Response<GetPowerBiServerWorkspacesResult> GetPowerBiServerWorkspaces(GetPowerBiServerWorkspacesRequest request);

        [MustUseReturnValue]
        Response<PowerBiReportEmbedTokenResult> GetRefreshedPowerBiReportEmbedToken(GetRefreshedPowerBiReportEmbedTokenRequest request);

        [MustUseReturnValue]
        Response<Unit> UpdatePowerBiIntegrationSettings(UpdatePowerBiIntegrationSettingsCommand command);
    }

    public interface IPowerBiReportApiServiceAsyncClient : IPowerBiReportApiServiceClient {
        [MustUseReturnValue]
        global::System.Threading.Tasks.Task<Response<CreateResult>> CreatePowerBiReportAsync(CreatePowerBiReportCommand command);

        /// <summary>
        /// The outcome is a DeleteResultCode inside Response, whereas create, get, page, list and
        /// update each return a result type or Unit.
        /// </summary>
        [MustUseReturnValue]
        global::System.Threading.Tasks.Task<Response<DeleteResultCode>> DeletePowerBiReportAsync(DeletePowerBiReportCommand command);

        [MustUseReturnValue]
        global::System.Threading.Tasks.Task<Response<GetResult<PowerBiReport>>> GetPowerBiReportAsync(GetPowerBiReportRequest request);

        /// <summary>
        /// GetPowerBiReportPageAsync returns a PowerBiReportPagedResult and GetPowerBiReportsAsync
        /// returns a GetListResult, so the two listing calls give different result shapes.
        /// </summary>
        [MustUseReturnValue]
        global::System.Threading.Tasks.Task<Response<PowerBiReportPagedResult>> GetPowerBiReportPageAsync(GetPowerBiReportPageRequest request);

        [MustUseReturnValue]
        global::System.Threading.Tasks.Task<Response<GetListResult<PowerBiReport>>> GetPowerBiReportsAsync(GetPowerBiReportsRequest request);

        [MustUseReturnValue]
        global::System.Threading.Tasks.Task<Response<bool>> IsPowerBiReportSystemNameUniqueAsync(IsPowerBiReportSystemNameUniqueRequest request);

        [MustUseReturnValue]
        global::System.Threading.Tasks.Task<Response<Unit>> UpdatePowerBiReportAsync(UpdatePowerBiReportCommand command);
    }

    public interface IPowerBiReportApiServiceClient {
        [MustUseReturnValue]
        Response<CreateResult> CreatePowerBiReport(CreatePowerBiReportCommand command);

        [MustUseReturnValue]
        Response<DeleteResultCode> DeletePowerBiReport(DeletePowerBiReportCommand command);

        [MustUseReturnValue]
        Response<GetResult<PowerBiReport>> GetPowerBiReport(GetPowerBiReportRequest request);

        [MustUseReturnValue]
        Response<PowerBiReportPagedResult> GetPowerBiReportPage(GetPowerBiReportPageRequest request);

        [MustUseReturnValue]
        Response<GetListResult<PowerBiReport>> GetPowerBiReports(GetPowerBiReportsRequest request);

        [MustUseReturnValue]
        Response<bool> IsPowerBiReportSystemNameUnique(IsPowerBiReportSystemNameUniqueRequest request);

        [MustUseReturnValue]
        Response<Unit> UpdatePowerBiReport(UpdatePowerBiReportCommand command);
    }

    public static class InsightsFeatureSystemNames {
        public const string InsightsAssistant = "Insights.Assistant";

        public const string InsightsPowerBi = "Insights.PowerBi";
    }

    /// <summary>
    /// EntityTypeSystemName and PermissionTypeCategorySystemName hold the same text, so comparing
    /// values cannot tell them apart. EntityId is a fixed integer, 1.
    /// </summary>
    public static class InsightsNavigationSecurityConstants {
        public const string AccessPowerBiReports = "access.power.bi.reports";

        public const int EntityId = 1;

        public const string EntityTypeSystemName = "insights.navigation";

        public const string PermissionTypeCategorySystemName = "insights.navigation";
    }

    /// <summary>
    /// EmbedTokenClientLifetimeInMinutes is 5 below EmbedTokenLifetimeInMinutes. For a token issued
    /// at minute 0, the client limit falls at minute 55 and the token lifetime ends at minute 60.
    /// </summary>
    public static class PowerBiIntegrationConstants {
        public const int EmbedTokenClientLifetimeInMinutes = 55;

        public const int EmbedTokenLifetimeInMinutes = 60;

        public const string RowLevelSecurityRoleName = "MisaviaUser";
    }

    /// <summary>
    /// Codes 1 to 6 match PowerBiReportEmbedTokenResultCode member for member. Only this enum adds
    /// ReportPageNotExistInPowerBi at 7, so mapping a data code into a token code needs a case for
    /// 7.
    /// </summary>
    public enum PowerBiReportEmbedDataResultCode {
        Success = 1,

        ReportNotExists = 2,

        ReportPreferencesNotExists = 3,

        IntegrationSettingsNotExists = 4,

        PowerBiAuthenticationFailed = 5,

        ReportNotExistsInPowerBi = 6,

        ReportPageNotExistInPowerBi = 7,
    }

    public enum PowerBiReportEmbedTokenResultCode {
        Success = 1,

        ReportNotExists = 2,

        ReportPreferencesNotExists = 3,

        IntegrationSettingsNotExists = 4,

        PowerBiAuthenticationFailed = 5,

        ReportNotExistsInPowerBi = 6,
    }

    /// <summary>
    /// Marked [Flags] but with a single member, so the values it can name are Preferences = 1 and
    /// 0, which no member names. A further flag must take 2, the next power of two, for combined
    /// values to stay distinct.
    /// </summary>
    [Flags]
    public enum PowerBiReportProperties {
        Preferences = 1,
    }

    public enum PowerBiReportSortProperty {
        SystemName = 1,

        DisplayName = 2,
    }

    public enum RejectAssistantProposalResultCode {
        Success = 1,

        NoPendingProposal = 2,

        AnotherChatStepInProgress = 3,
    }

    /// <summary>
    /// AnotherChatStepInProgress is 2 here but 3 in the approve and reject result code enums.
    /// </summary>
    public enum SendAssistantChatMessageResultCode {
        Success = 1,

        AnotherChatStepInProgress = 2,
    }

}
