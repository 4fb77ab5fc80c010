namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// Each key is a member name of SystemSettings taken with nameof, so renaming that member silently
/// changes the stored key.
/// </summary>
public static class InterestSettingsConstants
{
    public const string AggregatePerCustomer = nameof(SystemSettings.AggregatePerCustomer);
    public const string CalculateInterestOnlyAfterReminder = nameof(SystemSettings.CalculateInterestOnlyAfterReminder);
    /// <summary>
    /// Resolves to the plain string "Interest".
    /// </summary>
    public const string CategoryName = $"{nameof(Interest)}";
    public const string DefaultInterestRate = nameof(SystemSettings.DefaultInterestRate);
    public const string DueDateToleranceDays = nameof(SystemSettings.DueDateToleranceDays);
    public const string ExcludeEntriesEarlierThanDate = nameof(SystemSettings.ExcludeEntriesEarlierThanDate);
    /// <summary>
    /// This key is named InterestPeriod but holds the name IntervalsInYear, so the setting is
    /// stored under that name.
    /// </summary>
    public const string InterestPeriod = nameof(SystemSettings.IntervalsInYear);
    public const string MinimumInterestAmount = nameof(SystemSettings.MinimumInterestAmount);
}
