/*
 * Declares the awaitable client contract for payment links. It extends
 * IPaymentLinkApiServiceClient, so implementers supply both blocking and Task-returning forms of
 * each call, with matching parameter and payload types.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface IPaymentLinkApiServiceAsyncClient : IPaymentLinkApiServiceClient
    {
        /// <summary>
        /// Invoice links and sales-order links are generated through separate commands and separate
        /// result types.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GenerateInvoicePaymentLinkResult>> GenerateInvoicePaymentLinkAsync(GenerateInvoicePaymentLinkCommand command);

        [MustUseReturnValue]
        Task<Response<GenerateSalesOrderPaymentLinkResult>> GenerateSalesOrderPaymentLinkAsync(GenerateSalesOrderPaymentLinkCommand command);

        [MustUseReturnValue]
        Task<Response<PaymentLinkDetailsResult>> GetPaymentLinkDetailsAsync(GetPaymentLinkDetailsRequest request);

        [MustUseReturnValue]
        Task<Response<PaymentLinksPageResult>> GetPaymentLinksPageAsync(GetPaymentLinksPageRequest request);
    }
}
