namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Push message type names. Receivers match the argument names listed for each message.
    /// </summary>
    public static class FinancialPushMessageTypes
    {
        /// <summary>
        /// Expected arguments for this message:
        /// ID (int), CURRENT_BALANCE (string), PREVIOUS_BALANCE (string)
        /// </summary>
        public const string IncomingPaymentOptionChanged = "IncomingPaymentOptionChanged";
    }
}
