/*
 * Declares the awaitable form of the sale service client. Each member takes the same command or
 * request type as its counterpart in ISaleApiServiceClient and returns that counterpart's Response
 * wrapped in a Task. Because the interface extends the synchronous one, every implementer must
 * supply both forms, and a caller holding this type can use either. Every member carries
 * MustUseReturnValue. Return shapes differ by member, from payload-free Unit to result codes,
 * keyed lists and paged results, so callers must unwrap each one differently.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Inheriting the synchronous interface means a member added there must also be implemented by
/// every implementation of this one. The Async names here pair one-to-one with the synchronous
/// names, using the same parameter types.
/// </summary>
public interface ISaleApiServiceAsyncClient : ISaleApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<AddSalesOrdersToSaleResult>> AddSalesOrdersToSaleAsync(AddSalesOrdersToSaleCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> CompleteSaleAsync(CompleteSaleCommand command);

    [MustUseReturnValue]
    Task<Response<ConvertSaleResult>> ConvertSaleToInvoiceAsync(ConvertSaleToInvoiceCommand command);

    [MustUseReturnValue]
    Task<Response<ConvertSaleResult>> ConvertSaleToSalesOrderAsync(ConvertSaleToSalesOrderCommand command);

    [MustUseReturnValue]
    Task<Response<CreateSaleResult>> CreateSaleAsync(CreateSaleCommand command);

    [MustUseReturnValue]
    Task<Response<DiscardSaleResultCode>> DiscardSaleAsync(DiscardSaleCommand command);

    /// <summary>
    /// This is the batch form of DiscardSaleAsync. The list holds KeyedResult entries, each pairing
    /// an int key with its own DiscardSaleResultCode, so the caller inspects every entry rather
    /// than one code.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, DiscardSaleResultCode>>>> DiscardSalesAsync(DiscardSalesCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<CashRegisterSalesSummary>>> GetCashRegisterSalesSummaryAsync(GetCashRegisterSalesSummaryRequest request);

    /// <summary>
    /// GetLatestSaleAsync, GetSaleAsync, GetSaleByIdentifierAsync and
    /// GetSaleByNumericIdentifierAsync all return Response&lt;GetResult&lt;Sale&gt;&gt;. They
    /// differ only in the request type used to find the sale, so one result handler can serve all
    /// four.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetResult<Sale>>> GetLatestSaleAsync(GetLatestSaleRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<Sale>>> GetSaleAsync(GetSaleRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<Sale>>> GetSaleByIdentifierAsync(GetSaleByIdentifierRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<Sale>>> GetSaleByNumericIdentifierAsync(GetSaleByNumericIdentifierRequest request);

    /// <summary>
    /// Each KeyedResult in the list pairs an int key with a string value, rather than returning
    /// whole Sale objects.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, string>>>> GetSaleIdentifiersAsync(GetSaleIdentifiersRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<IList<SalePaymentRefundCandidate>>>> GetSalePaymentRefundCandidatesAsync(GetSalePaymentRefundCandidatesRequest request);

    [MustUseReturnValue]
    Task<Response<SaleReturnItemPageResult>> GetSaleReturnItemsPageAsync(GetSaleReturnItemsPageRequest request);

    [MustUseReturnValue]
    Task<Response<SalePagedResult>> GetSalesPageAsync(GetSalesPageRequest request);

    [MustUseReturnValue]
    Task<Response<LendOutSaleResultCode>> LendOutSaleAsync(LendOutSaleCommand command);

    [MustUseReturnValue]
    Task<Response<MarkSaleDeliveredResult>> MarkSaleDeliveredAsync(MarkSaleDeliveredCommand command);

    [MustUseReturnValue]
    Task<Response<MarkSaleInDeliveryResult>> MarkSaleInDeliveryAsync(MarkSaleInDeliveryCommand command);

    /// <summary>
    /// MoveSaleToCompositionAsync and ResumeSaleAsync wrap their result code in a CommandResult.
    /// ParkSaleAsync, ReserveSaleAsync and LendOutSaleAsync return a bare code inside the Response,
    /// so these two need one more level of unwrapping.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<CommandResult<MoveSaleToCompositionResultCode>>> MoveSaleToCompositionAsync(MoveSaleToCompositionCommand command);

    [MustUseReturnValue]
    Task<Response<ParkSaleResultCode>> ParkSaleAsync(ParkSaleCommand command);

    [MustUseReturnValue]
    Task<Response<PlanSaleAcquisitionResult>> PlanSaleAcquisitionAsync(PlanSaleAcquisitionCommand command);

    /// <summary>
    /// The reprint members, CompleteSaleAsync and the update members return Response&lt;Unit&gt;.
    /// They carry no payload value, so anything the caller learns comes from the Response wrapper
    /// itself.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<Unit>> ReprintSaleAsInvoiceAsync(ReprintSaleAsInvoiceCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> ReprintSaleReceiptAsync(ReprintSaleReceiptCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> ReprintSaleRefundCouponAsync(ReprintSaleRefundCouponCommand command);

    [MustUseReturnValue]
    Task<Response<ReserveSaleResultCode>> ReserveSaleAsync(ReserveSaleCommand command);

    [MustUseReturnValue]
    Task<Response<CommandResult<ResumeSaleResultCode>>> ResumeSaleAsync(ResumeSaleCommand command);

    [MustUseReturnValue]
    Task<Response<SendSaleEmailResult>> SendSaleEmailAsync(SendSaleEmailCommand command);

    [MustUseReturnValue]
    Task<Response<SendSaleReceiptEmailCommandResult>> SendSaleReceiptEmailAsync(SendSaleReceiptEmailCommand command);

    [MustUseReturnValue]
    Task<Response<SettleSaleReservesResultCode>> SettleSaleReservesAsync(SettleSaleReservesCommand command);

    /// <summary>
    /// This is the only member whose Response carries a plain string instead of a result type or
    /// code.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<string>> StartSaleCardPaymentAsync(StartSaleCardPaymentCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateSaleAsync(UpdateSaleCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateSaleInternalNoteAsync(UpdateSaleInternalNoteCommand command);
}
