namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Aiia push message types.
    /// </summary>
    public static class AiiaPushMessageTypes
    {
        /// <summary>
        /// Expected parameters for message:
        /// NEW_TOKEN.
        /// </summary>
        public const string AiiaTransactionsLoaded = "AiiaTransactionsLoaded";

        /// <summary>
        /// Expected parameters for message:
        /// INTEGRATION_ID, FROM_DATE, TO_DATE.
        /// </summary>
        public const string AiiaTransactionsLoadingQueued = "AiiaTransactionsLoadingQueued";
    }
}
