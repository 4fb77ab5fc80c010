/*
 * Declares sync and async client contracts for gift card payments on a sale, with one call to
 * create a payment and one to cancel it. Each returns a result code wrapped in Response<T>. The
 * async interface inherits the sync one, so both forms must be implemented.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IGiftCardsApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateSaleGiftCardPaymentResultCode> CreateSaleGiftCardPayment(CreateSaleGiftCardPaymentCommand command);

    [MustUseReturnValue]
    Response<CancelSaleGiftCardPaymentResultCode> CancelSaleGiftCardPayment(CancelSaleGiftCardPaymentCommand command);
}

public interface IGiftCardsApiServiceAsyncClient : IGiftCardsApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateSaleGiftCardPaymentResultCode>> CreateSaleGiftCardPaymentAsync(CreateSaleGiftCardPaymentCommand command);

    [MustUseReturnValue]
    Task<Response<CancelSaleGiftCardPaymentResultCode>> CancelSaleGiftCardPaymentAsync(CancelSaleGiftCardPaymentCommand command);
}
