/*
 * Declares sync and async client contracts for MobilePay payments on a sale: reading payment info,
 * reading the merchant VAT number, starting a payment and cancelling an operation. The async
 * interface inherits the sync one, so an implementation provides both forms. Each result is
 * wrapped in Response<T> and marked MustUseReturnValue.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IMobilePayIntegrationApiServiceClient
{
    [MustUseReturnValue]
    Response<GetResult<MobilePayPaymentInfo>> GetMobilePayPaymentInfo(GetMobilePayPaymentInfoRequest request);

    [MustUseReturnValue]
    Response<MobilePayMerchantVatNumberResult> GetMobilePayMerchantVatNumber(GetMobilePayMerchantVatNumberRequest request);

    [MustUseReturnValue]
    Response<StartSaleMobilePayPaymentResult> StartSaleMobilePayPayment(StartSaleMobilePayPaymentCommand command);

    /// <summary>
    /// Cancellation returns its own CancelSaleMobilePayOperationResult rather than Unit, so the
    /// caller reads the cancel outcome from that payload.
    /// </summary>
    [MustUseReturnValue]
    Response<CancelSaleMobilePayOperationResult> CancelSaleMobilePayOperation(CancelSaleMobilePayOperationCommand command);
}

public interface IMobilePayIntegrationApiServiceAsyncClient : IMobilePayIntegrationApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<GetResult<MobilePayPaymentInfo>>> GetMobilePayPaymentInfoAsync(GetMobilePayPaymentInfoRequest request);

    [MustUseReturnValue]
    Task<Response<MobilePayMerchantVatNumberResult>> GetMobilePayMerchantVatNumberAsync(GetMobilePayMerchantVatNumberRequest request);

    [MustUseReturnValue]
    Task<Response<StartSaleMobilePayPaymentResult>> StartSaleMobilePayPaymentAsync(StartSaleMobilePayPaymentCommand command);

    [MustUseReturnValue]
    Task<Response<CancelSaleMobilePayOperationResult>> CancelSaleMobilePayOperationAsync(CancelSaleMobilePayOperationCommand command);
}
