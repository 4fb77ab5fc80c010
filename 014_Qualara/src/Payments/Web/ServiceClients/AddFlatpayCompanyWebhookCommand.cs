using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Registers the webhook of the company at FLATPAY; RemoveFlatpayCompanyWebhookCommand removes it.
/// </summary>
public class AddFlatpayCompanyWebhookCommand : ICommand
{
    public required int FlatpayCompanyId { get; set; }
}
