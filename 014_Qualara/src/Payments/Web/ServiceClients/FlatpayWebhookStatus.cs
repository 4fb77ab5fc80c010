/*
 * Webhook status values: success, none found, more than one existing, or an invalid URL.
 */
namespace Qualara.Payments.Web.ServiceClients;

public enum FlatpayWebhookStatus
{
    Success = 1,
    NoWebhookFound = 2,
    MoreThanOneExists = 3,
    InvalidUrl = 4,
}
