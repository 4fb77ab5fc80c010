namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// Each key is the name of a member of the server's SystemSettings (the key the setting is stored under).
/// </summary>
public static class InterestSettingsConstants
{
    public const string AggregatePerCustomer = "AggregatePerCustomer";
    public const string CalculateInterestOnlyAfterReminder = "CalculateInterestOnlyAfterReminder";
    /// <summary>
    /// Resolves to the plain string "Interest".
    /// </summary>
    public const string CategoryName = "Interest";
    public const string DefaultInterestRate = "DefaultInterestRate";
    public const string DueDateToleranceDays = "DueDateToleranceDays";
    public const string ExcludeEntriesEarlierThanDate = "ExcludeEntriesEarlierThanDate";
    /// <summary>
    /// This key is named InterestPeriod but holds the name IntervalsInYear, so the setting is
    /// stored under that name.
    /// </summary>
    public const string InterestPeriod = "IntervalsInYear";
    public const string MinimumInterestAmount = "MinimumInterestAmount";
}
