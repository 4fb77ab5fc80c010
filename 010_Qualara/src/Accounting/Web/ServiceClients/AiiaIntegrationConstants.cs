/*
 * Names and limits for the Aiia integration: a callback cookie key, caps on field length, and the
 * number of days looked back when resyncing.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Constants used for AIIA integration.
    /// </summary>
    public static class AiiaIntegrationConstants
    {
        public const string AiiaCallbackContextCookieKey = "qualara_aiia_callback_context";
        public const int ClientIdMaxLength = 64;
        public const int ClientSecretMaxLength = 64;
        public const int DefaultResyncLookbackDays = 60;
        /// <summary>
        /// Two years written as 365 * 2, which gives 730 days and does not count leap days.
        /// </summary>
        public const int MaxResyncLookbackDays = 365 * 2;
        public const int WebhookSecretMaxLength = 2500;
    }
}
