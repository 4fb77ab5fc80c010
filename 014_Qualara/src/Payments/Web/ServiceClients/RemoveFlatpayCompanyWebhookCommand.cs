/*
 * Command that removes one webhook, identified by string WebhookId, from the required Flatpay
 * company.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

public class RemoveFlatpayCompanyWebhookCommand : ICommand
{
    public required int FlatpayCompanyId { get; set; }

    public required string WebhookId { get; set; }
}
