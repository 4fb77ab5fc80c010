/*
 * Declares the blocking sale service client. Its thirty-three members each take one command or
 * request object and return a Response that holds the result directly, without a Task.
 * ISaleApiServiceAsyncClient extends this interface, so every implementation of the awaitable form
 * also implements these members. Every member carries MustUseReturnValue. Result types range from
 * Unit for payload-free operations to single result codes, CommandResult-wrapped codes, keyed
 * lists and paged results.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Changing a signature here also affects every implementation of ISaleApiServiceAsyncClient. That
/// interface mirrors each member here with the same parameter type, so its matching Async member
/// must be kept in step.
/// </summary>
public interface ISaleApiServiceClient
{
    [MustUseReturnValue]
    Response<AddSalesOrdersToSaleResult> AddSalesOrdersToSale(AddSalesOrdersToSaleCommand command);

    [MustUseReturnValue]
    Response<Unit> CompleteSale(CompleteSaleCommand command);

    [MustUseReturnValue]
    Response<ConvertSaleResult> ConvertSaleToInvoice(ConvertSaleToInvoiceCommand command);

    [MustUseReturnValue]
    Response<ConvertSaleResult> ConvertSaleToSalesOrder(ConvertSaleToSalesOrderCommand command);

    [MustUseReturnValue]
    Response<CreateSaleResult> CreateSale(CreateSaleCommand command);

    [MustUseReturnValue]
    Response<DiscardSaleResultCode> DiscardSale(DiscardSaleCommand command);

    /// <summary>
    /// Returns one KeyedResult per int key, each with its own DiscardSaleResultCode. A batch
    /// discard can therefore report a different code per sale instead of a single outcome.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<KeyedResult<int, DiscardSaleResultCode>>> DiscardSales(DiscardSalesCommand command);

    [MustUseReturnValue]
    Response<GetResult<CashRegisterSalesSummary>> GetCashRegisterSalesSummary(GetCashRegisterSalesSummaryRequest request);

    /// <summary>
    /// The four single-sale lookups below share the result type GetResult&lt;Sale&gt; and differ
    /// only in the request object used to locate the sale.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<Sale>> GetLatestSale(GetLatestSaleRequest request);

    [MustUseReturnValue]
    Response<GetResult<Sale>> GetSale(GetSaleRequest request);

    [MustUseReturnValue]
    Response<GetResult<Sale>> GetSaleByIdentifier(GetSaleByIdentifierRequest request);

    [MustUseReturnValue]
    Response<GetResult<Sale>> GetSaleByNumericIdentifier(GetSaleByNumericIdentifierRequest request);

    /// <summary>
    /// Each entry pairs an int key with a string.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<KeyedResult<int, string>>> GetSaleIdentifiers(GetSaleIdentifiersRequest request);

    /// <summary>
    /// Here the list sits inside a GetResult. DiscardSales and GetSaleIdentifiers instead put their
    /// IList directly inside the Response.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<IList<SalePaymentRefundCandidate>>> GetSalePaymentRefundCandidates(GetSalePaymentRefundCandidatesRequest request);

    [MustUseReturnValue]
    Response<SaleReturnItemPageResult> GetSaleReturnItemsPage(GetSaleReturnItemsPageRequest request);

    [MustUseReturnValue]
    Response<SalePagedResult> GetSalesPage(GetSalesPageRequest request);

    [MustUseReturnValue]
    Response<LendOutSaleResultCode> LendOutSale(LendOutSaleCommand command);

    [MustUseReturnValue]
    Response<MarkSaleDeliveredResult> MarkSaleDelivered(MarkSaleDeliveredCommand command);

    [MustUseReturnValue]
    Response<MarkSaleInDeliveryResult> MarkSaleInDelivery(MarkSaleInDeliveryCommand command);

    /// <summary>
    /// This member and ResumeSale wrap their result code in CommandResult, unlike the other
    /// state-changing members that return a bare code.
    /// </summary>
    [MustUseReturnValue]
    Response<CommandResult<MoveSaleToCompositionResultCode>> MoveSaleToComposition(MoveSaleToCompositionCommand command);

    [MustUseReturnValue]
    Response<ParkSaleResultCode> ParkSale(ParkSaleCommand command);

    [MustUseReturnValue]
    Response<PlanSaleAcquisitionResult> PlanSaleAcquisition(PlanSaleAcquisitionCommand command);

    [MustUseReturnValue]
    Response<Unit> ReprintSaleAsInvoice(ReprintSaleAsInvoiceCommand command);

    [MustUseReturnValue]
    Response<Unit> ReprintSaleReceipt(ReprintSaleReceiptCommand command);

    [MustUseReturnValue]
    Response<Unit> ReprintSaleRefundCoupon(ReprintSaleRefundCouponCommand command);

    [MustUseReturnValue]
    Response<ReserveSaleResultCode> ReserveSale(ReserveSaleCommand command);

    [MustUseReturnValue]
    Response<CommandResult<ResumeSaleResultCode>> ResumeSale(ResumeSaleCommand command);

    [MustUseReturnValue]
    Response<SendSaleEmailResult> SendSaleEmail(SendSaleEmailCommand command);

    [MustUseReturnValue]
    Response<SendSaleReceiptEmailCommandResult> SendSaleReceiptEmail(SendSaleReceiptEmailCommand command);

    [MustUseReturnValue]
    Response<SettleSaleReservesResultCode> SettleSaleReserves(SettleSaleReservesCommand command);

    /// <summary>
    /// This is the only member returning a plain string inside the Response.
    /// </summary>
    [MustUseReturnValue]
    Response<string> StartSaleCardPayment(StartSaleCardPaymentCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateSale(UpdateSaleCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateSaleInternalNote(UpdateSaleInternalNoteCommand command);
}
