namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Financial account constants.
    /// </summary>
    public static class FinancialAccountConstants
    {
        /// <summary>
        /// Upper limit for the length of an account code.
        /// </summary>
        public const int CodeMaxLength = 10;
    }
}
