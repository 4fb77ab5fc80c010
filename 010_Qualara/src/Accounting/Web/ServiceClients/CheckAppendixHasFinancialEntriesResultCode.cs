namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Check appendix has financial entries result code.
    /// </summary>
    public enum CheckAppendixHasFinancialEntriesResultCode
    {
        /// <summary>
        /// Success is 1. Any other value is a refusal reason.
        /// </summary>
        Success = 1,
        InsufficientPermissions
    }
}
