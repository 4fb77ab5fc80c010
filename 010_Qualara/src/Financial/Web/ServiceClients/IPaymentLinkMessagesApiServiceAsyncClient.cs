/*
 * Declares the awaitable client contract for payment link messages and their settings. It extends
 * IPaymentLinkMessagesApiServiceClient, so every call exists in both blocking and Task-returning
 * form.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface IPaymentLinkMessagesApiServiceAsyncClient : IPaymentLinkMessagesApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<PaymentLinkMessagesSettings>> GetPaymentLinkMessageSettingsAsync(GetPaymentLinkMessageSettingsRequest request);

        [MustUseReturnValue]
        Task<Response<PaymentLinkMessagesPageResult>> GetPaymentLinkMessagesPageAsync(GetPaymentLinkMessagesPageRequest request);

        /// <summary>
        /// Retrying and updating settings both return Unit, so they carry no payload beyond the
        /// Response itself.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> RetrySendingPaymentLinkMessagesAsync(RetrySendingPaymentLinkMessagesCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdatePaymentLinkMessageSettingsAsync(UpdatePaymentLinkMessageSettingsCommand command);
    }
}
