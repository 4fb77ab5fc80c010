/*
 * Declares the blocking point of sale facade client, which the Task-returning facade interface
 * extends. Each call takes one request or command and returns its payload inside a Response. The
 * same member set appears there with an Async suffix, so adding or changing a call here means
 * matching it there.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IPointOfSaleFacadeApiServiceClient
{
    /// <summary>
    /// Metadata, sale pages, best sellers and custom product data by dashboard tab return their
    /// payload types directly inside Response, without a GetResult wrapper.
    /// </summary>
    [MustUseReturnValue]
    Response<PointOfSaleMetadata> GetPointOfSaleMetadata(GetPointOfSaleMetadataRequest request);

    [MustUseReturnValue]
    Response<SalePagedResult> GetSalesPage(GetSalesPageRequest request);

    [MustUseReturnValue]
    Response<IList<ProductSaleStatisticItem>> GetBestSellingProducts(GetBestSellingProductsRequest request);

    [MustUseReturnValue]
    Response<CustomProductsData> GetCustomProductsDataByProductDashboardTabId(
        GetCustomProductsDataByProductDashboardTabIdRequest request);

    /// <summary>
    /// Preferences come wrapped in GetResult, as do the sale reports model and the report
    /// preference model list below.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<PointOfSalesPreferences>>
        GetPointOfSalesPreferences(GetPointOfSalesPreferencesRequest request);

    [MustUseReturnValue]
    Response<List<KeyedResult<int, SaleState>>> GetSaleStates(GetSaleStatesRequest request);

    /// <summary>
    /// Both scan calls take a command and return a scan-specific result type: CprCardScanResult for
    /// card scans and BarCodeScanResult for barcodes.
    /// </summary>
    [MustUseReturnValue]
    Response<CprCardScanResult> CprCardScan(CprCardScanCommand command);

    [MustUseReturnValue]
    Response<BarCodeScanResult> BarcodeScan(BarcodeScanCommand command);

    [MustUseReturnValue]
    Response<GetResult<SaleReportsModel>> GetSaleReportsModel(GetSaleReportsModelRequest request);

    [MustUseReturnValue]
    Response<GetResult<IList<SaleReportPreferencesModel>>> GetSaleReportPreferencesModels(
        GetSaleReportPreferencesModelsRequest request);

    [MustUseReturnValue]
    Response<SaleScreenPreferences> GetSaleScreenPreferences(GetSaleScreenPreferencesRequest request);

    /// <summary>
    /// Completing and cancelling in-progress payments share one return shape: an IList of
    /// KeyedResult pairs, each with an int key and a HandleInProgressPaymentResultCode.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<KeyedResult<int, HandleInProgressPaymentResultCode>>>
        MarkSaleInProgressPaymentsAsCompleted(MarkSaleInProgressPaymentsAsCompletedCommand command);

    [MustUseReturnValue]
    Response<IList<KeyedResult<int, HandleInProgressPaymentResultCode>>>
        MarkSaleInProgressPaymentsAsCancelled(MarkSaleInProgressPaymentsAsCancelledCommand command);

    [MustUseReturnValue]
    Response<Unit> AssignSaleReceipt(AssignSaleReceiptCommand command);

    /// <summary>
    /// Returns the update package as an IStreamWithMetadata payload.
    /// </summary>
    [MustUseReturnValue]
    Response<IStreamWithMetadata> GetUpdateMsi(GetUpdateMsiRequest request);

    [MustUseReturnValue]
    Response<InitAgentResult> InitAgent(InitAgentCommand command);

    [MustUseReturnValue]
    Response<Unit> NotifyAgentAppStatusSat(NotifyAgentAppStatusSatCommand command);

    [MustUseReturnValue]
    Response<Unit> NotifyAgentAppStatusCleared(NotifyAgentAppStatusClearedCommand command);

    [MustUseReturnValue]
    Response<Unit> RegisterAppInstance(RegisterAppInstanceCommand command);

    /// <summary>
    /// Connected agent profile ids and actor group ids both come back as a concrete List of int.
    /// </summary>
    [MustUseReturnValue]
    Response<List<int>> GetConnectedAgentProfileIds(GetConnectedAgentProfileIdsRequest request);

    /// <summary>
    /// Foreign currency payment creation and the security code check return a result code as the
    /// payload.
    /// </summary>
    [MustUseReturnValue]
    Response<CreateSaleForeignCurrencyPaymentResultCode> CreateSaleForeignCurrencyPayment(CreateSaleForeignCurrencyPaymentCommand command);

    [MustUseReturnValue]
    Response<CheckPosSecurityCodeResultCode> CheckPosSecurityCode(CheckPosSecurityCodeRequest request);

    [MustUseReturnValue]
    Response<List<int>> GetActorGroupIdsByActorId(GetActorGroupIdsByActorIdRequest request);

    /// <summary>
    /// Registering a failed card reader operation yields a RegisterCardReaderOperationFailedResult;
    /// the other card reader calls below return Unit.
    /// </summary>
    [MustUseReturnValue]
    Response<RegisterCardReaderOperationFailedResult> RegisterCardReaderOperationFailed(RegisterCardReaderOperationFailedCommand command);

    [MustUseReturnValue]
    Response<Unit> CompleteCardReaderOperation(CompleteCardReaderOperationCommand command);

    [MustUseReturnValue]
    Response<Unit> CancelCardReaderOperation(CancelCardReaderOperationCommand command);

    [MustUseReturnValue]
    Response<Unit> ConfirmAbortCardReaderOperation(ConfirmAbortCardReaderOperationCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateCardReaderOperationStatus(UpdateCardReaderOperationStatusCommand command);

    [MustUseReturnValue]
    Response<Unit> RequestCheckCardSignature(RequestCheckCardSignatureCommand command);

    [MustUseReturnValue]
    Response<Unit> CompleteCashRegisterOperation(CompleteCashRegisterOperationCommand command);

    [MustUseReturnValue]
    Response<Unit> NotifySaleItemChanged(NotifySaleItemChangedCommand command);
}
