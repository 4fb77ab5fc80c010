/*
 * String identifiers for the daily operation draft and the end-of-year draft.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public static class DraftIdentifiers
    {
        public const string DailyOperationDraft = "DailyOperationDraft";
        public const string EndOfYearDraft = "EndOfYearDraft";
    }
}
