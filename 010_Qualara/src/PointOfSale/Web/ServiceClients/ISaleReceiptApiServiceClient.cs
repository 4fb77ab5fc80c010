/*
 * Blocking client returning generated receipts and sheets, with one request type per document
 * kind. Each result comes inside a Response, and each member is marked MustUseReturnValue.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface ISaleReceiptApiServiceClient
{
    [MustUseReturnValue]
    Response<GetGeneratedDemoReceiptResult> GetGeneratedDemoReceipt(GetGeneratedDemoReceiptRequest request);

    [MustUseReturnValue]
    Response<GetGeneratedReceiptResult> GetGeneratedOutgoingExpenseReceipt(GetGeneratedOutgoingExpenseReceiptRequest request);

    [MustUseReturnValue]
    Response<GetGeneratedReceiptResult> GetGeneratedSaleCompositionSheet(GetGeneratedSaleCompositionSheetRequest request);

    [MustUseReturnValue]
    Response<GetGeneratedReceiptResult> GetGeneratedSaleLendOutSheet(GetGeneratedSaleLendOutSheetRequest request);

    /// <summary>
    /// Four of the six members share GetGeneratedReceiptResult, so code handling that type can
    /// serve any of those sheet kinds. The sale receipt returns GetGeneratedSaleReceiptResult
    /// instead.
    /// </summary>
    [MustUseReturnValue]
    Response<GetGeneratedSaleReceiptResult> GetGeneratedSaleReceipt(GetGeneratedSaleReceiptRequest request);

    [MustUseReturnValue]
    Response<GetGeneratedReceiptResult> GetGeneratedSaleReservationSheet(GetGeneratedSaleReservationSheetRequest request);
}
