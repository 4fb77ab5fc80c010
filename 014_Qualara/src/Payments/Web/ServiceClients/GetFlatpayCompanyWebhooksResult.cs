/*
 * Result that pairs a Flatpay webhook status with a read-only list of webhooks, both initialized
 * only with default!.
 */
using System.Collections.Generic;

namespace Qualara.Payments.Web.ServiceClients;

public class GetFlatpayCompanyWebhooksResult
{
    public FlatpayWebhookStatus Status { get; set; } = default!;

    public IReadOnlyList<FlatpayWebhook> Webhooks { get; set; } = default!;
}
