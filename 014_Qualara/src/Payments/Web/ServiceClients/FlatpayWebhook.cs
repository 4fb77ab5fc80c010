namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Stores info about a webhook registered in FLATPAY
/// </summary>
public class FlatpayWebhook
{
    /// <summary>
    /// When false, then callbacks are not sent to <see cref="FlatpayWebhook.WebhookUrl"/>
    /// </summary>
    public bool Enabled { get; set; }

    /// <summary>
    /// FLATPAY assigned identifier
    /// </summary>
    public string? Id { get; set; }

    /// <summary>
    /// Determines which callbacks are sent to <see cref="FlatpayWebhook.WebhookUrl"/>
    /// </summary>
    public IReadOnlyList<WebhookScope> Scopes { get; set; } = null!;

    /// <summary>
    /// Public accessible address to QUALARA. Handled in <see cref="FlatpayWebhookController"/>
    /// </summary>
    public  string WebhookUrl { get; set; } = null!;
}
