/*
 * Fixed values for VAT settlement reports: lower-case report parameter names, a group-by value of
 * 1 for grouping by account, and a year range from 1990 to 2100.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public static class SettleVatConstants
{
    public const int GroupByAccount = 1;
    public const int MaxYear = 2_100;
    public const int MinYear = 1_990;
    public const string ReportParamNameGroupBy = "groupby";
    public const string ReportParamNameIncludeSettled = "includesettled";
    public const string ReportParamNameIncludeUnsettledInPastPeriods = "includeunsetteledinpastperiods";
    public const string ReportParamNamePeriod = "period";
    public const string ReportParamNameYear = "year";
}
