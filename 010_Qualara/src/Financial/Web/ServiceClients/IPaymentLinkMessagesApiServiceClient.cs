/*
 * Declares the blocking client contract for reading and updating payment link message settings,
 * reading a page of messages, and retrying message sending. The two commands return Response of
 * Unit, and the two requests return data.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface IPaymentLinkMessagesApiServiceClient
    {
        [MustUseReturnValue]
        Response<PaymentLinkMessagesSettings> GetPaymentLinkMessageSettings(GetPaymentLinkMessageSettingsRequest request);

        [MustUseReturnValue]
        Response<PaymentLinkMessagesPageResult> GetPaymentLinkMessagesPage(GetPaymentLinkMessagesPageRequest request);

        [MustUseReturnValue]
        Response<Unit> RetrySendingPaymentLinkMessages(RetrySendingPaymentLinkMessagesCommand command);

        [MustUseReturnValue]
        Response<Unit> UpdatePaymentLinkMessageSettings(UpdatePaymentLinkMessageSettingsCommand command);
    }
}
