/*
 * Command that names one Vipps agreement by required id, for webhook registration.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

public class RegisterVippsAgreementWebhookCommand : ICommand
{
    public required int AgreementId { get; set; }
}
