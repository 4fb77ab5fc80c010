/*
 * Limits for recurring appendix templates, such as 100 lines, 31 lead days, 3 catch-up occurrences
 * and 12 previewed occurrence dates.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public static class RecurringAppendixConstants
{
    public const int MaxAutomaticCatchUpOccurrences = 3;
    public const int MaxDueDateOffsetDays = 365;
    public const int MaxLeadDays = 31;
    public const int MaxLinesCount = 100;
    public const int OccurrenceDatesPreviewCount = 12;
    public const string ReasonSourceType = "RecurringAppendixTemplate";
}
