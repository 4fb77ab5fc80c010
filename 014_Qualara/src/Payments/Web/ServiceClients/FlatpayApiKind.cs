/*
 * Flatpay call styles: synchronous, asynchronous with polling, or asynchronous with webhooks,
 * numbered from 1.
 */
namespace Qualara.Payments.Web.ServiceClients;

public enum FlatpayApiKind
{
    Sync = 1,
    AsyncWithPolling = 2,
    AsyncWithWebhooks = 3,
}
