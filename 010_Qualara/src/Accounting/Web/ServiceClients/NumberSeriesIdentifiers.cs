/*
 * Fixed number series ids: 2 for daily operation drafts, 1000 for end-of-year drafts.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public static class NumberSeriesIdentifiers
{
    public const int DailyOperationDraft = 2;
    public const int EndOfYearDraft = 1000;
}
