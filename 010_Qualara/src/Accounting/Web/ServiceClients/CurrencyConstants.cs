namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Currency constants.
    /// </summary>
    public static class CurrencyConstants
    {
        /// <summary>
        /// Currency ISO codes are exactly three characters long.
        /// </summary>
        public const int IsoCodeLength = 3;
    }
}
