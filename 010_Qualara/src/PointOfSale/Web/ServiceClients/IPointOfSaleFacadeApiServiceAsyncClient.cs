/*
 * Declares the Task-returning point of sale facade client, extending the blocking interface so an
 * implementation supplies both forms of every call. Members cover sale metadata and pages, product
 * statistics, preferences and reports, scans, in-progress payments, update downloads, agent
 * registration, and card reader and cash register operations. Each takes the same argument type as
 * its blocking twin and wraps the same payload in a Task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IPointOfSaleFacadeApiServiceAsyncClient : IPointOfSaleFacadeApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<PointOfSaleMetadata>> GetPointOfSaleMetadataAsync(GetPointOfSaleMetadataRequest request);

    [MustUseReturnValue]
    Task<Response<SalePagedResult>> GetSalesPageAsync(GetSalesPageRequest request);

    [MustUseReturnValue]
    Task<Response<IList<ProductSaleStatisticItem>>> GetBestSellingProductsAsync(GetBestSellingProductsRequest request);

    [MustUseReturnValue]
    Task<Response<CustomProductsData>> GetCustomProductsDataByProductDashboardTabIdAsync(
        GetCustomProductsDataByProductDashboardTabIdRequest request);

    /// <summary>
    /// Preferences, the sale reports model and report preference models come wrapped in GetResult,
    /// while screen preferences and metadata come back as the bare type.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetResult<PointOfSalesPreferences>>> GetPointOfSalesPreferencesAsync(
        GetPointOfSalesPreferencesRequest request);

    /// <summary>
    /// Sale states come back as a concrete List of KeyedResult pairs keyed by int.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<List<KeyedResult<int, SaleState>>>> GetSaleStatesAsync(GetSaleStatesRequest request);

    [MustUseReturnValue]
    Task<Response<CprCardScanResult>> CprCardScanAsync(CprCardScanCommand command);

    [MustUseReturnValue]
    Task<Response<BarCodeScanResult>> BarcodeScanAsync(BarcodeScanCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<SaleReportsModel>>> GetSaleReportsModelAsync(GetSaleReportsModelRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<IList<SaleReportPreferencesModel>>>> GetSaleReportPreferencesModelsAsync(
        GetSaleReportPreferencesModelsRequest request);

    [MustUseReturnValue]
    Task<Response<SaleScreenPreferences>> GetSaleScreenPreferencesAsync(GetSaleScreenPreferencesRequest request);

    /// <summary>
    /// Both mark calls report per-item outcomes as KeyedResult entries pairing an int key with a
    /// HandleInProgressPaymentResultCode, so callers can inspect each entry.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, HandleInProgressPaymentResultCode>>>> MarkSaleInProgressPaymentsAsCompletedAsync(
        MarkSaleInProgressPaymentsAsCompletedCommand command);

    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, HandleInProgressPaymentResultCode>>>>
        MarkSaleInProgressPaymentsAsCancelledAsync(MarkSaleInProgressPaymentsAsCancelledCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> AssignSaleReceiptAsync(AssignSaleReceiptCommand command);

    /// <summary>
    /// The update package arrives as an IStreamWithMetadata, the only stream-typed result in this
    /// interface.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IStreamWithMetadata>> GetUpdateMsiAsync(GetUpdateMsiRequest request);

    /// <summary>
    /// Among the agent and app calls, only InitAgent yields a result object; the two status
    /// notifications and app registration return Unit.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<InitAgentResult>> InitAgentAsync(
        InitAgentCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> NotifyAgentAppStatusSatAsync(
        NotifyAgentAppStatusSatCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> NotifyAgentAppStatusClearedAsync(
        NotifyAgentAppStatusClearedCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> RegisterAppInstanceAsync(
        RegisterAppInstanceCommand command);

    [MustUseReturnValue]
    Task<Response<List<int>>> GetConnectedAgentProfileIdsAsync(GetConnectedAgentProfileIdsRequest request);

    /// <summary>
    /// These two calls return a result code as the Response payload.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<CreateSaleForeignCurrencyPaymentResultCode>> CreateSaleForeignCurrencyPaymentAsync(
        CreateSaleForeignCurrencyPaymentCommand command);

    [MustUseReturnValue]
    Task<Response<CheckPosSecurityCodeResultCode>> CheckPosSecurityCodeAsync(CheckPosSecurityCodeRequest request);

    [MustUseReturnValue]
    Task<Response<List<int>>> GetActorGroupIdsByActorIdAsync(GetActorGroupIdsByActorIdRequest request);

    /// <summary>
    /// Among the card reader calls, only the failure registration returns a result object;
    /// complete, cancel, confirm abort and status update return Unit.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<RegisterCardReaderOperationFailedResult>> RegisterCardReaderOperationFailedAsync(
        RegisterCardReaderOperationFailedCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> CompleteCardReaderOperationAsync(CompleteCardReaderOperationCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> CancelCardReaderOperationAsync(CancelCardReaderOperationCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> ConfirmAbortCardReaderOperationAsync(ConfirmAbortCardReaderOperationCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateCardReaderOperationStatusAsync(UpdateCardReaderOperationStatusCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> RequestCheckCardSignatureAsync(RequestCheckCardSignatureCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> CompleteCashRegisterOperationAsync(CompleteCashRegisterOperationCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> NotifySaleItemChangedAsync(NotifySaleItemChangedCommand command);
}
