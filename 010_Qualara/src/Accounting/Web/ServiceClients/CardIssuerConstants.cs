namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Card issuer constants.
    /// </summary>
    public static class CardIssuerConstants
    {
        /// <summary>
        /// Upper limit for the length of a card issuer name.
        /// </summary>
        public const int MaxCardNamelength = 50;
    }
}
