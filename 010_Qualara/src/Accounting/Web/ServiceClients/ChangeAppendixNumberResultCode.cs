namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Change appendix number result code.
    /// </summary>
    public enum ChangeAppendixNumberResultCode
    {
        /// <summary>
        /// Success is 1. Every other value is a reason the number change was refused.
        /// </summary>
        Success = 1,
        NewAppendixNumberAlreadyUsed,
        NewAppendixNumberInRangeOfOtherNumberSeries,
        AppendixContainsBookedEntries
    }
}
