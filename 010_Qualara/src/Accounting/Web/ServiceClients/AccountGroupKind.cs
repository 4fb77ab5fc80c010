namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// User created - generic type group.
    /// ProfitAndLossGrouping - specific inner grouping of PL(RU) accounts - ru кат Распределение. Not open to user.
    /// </summary>
    public enum AccountGroupKind
    {
        /// <summary>
        /// Values start at 1, so a default (0) value is not a valid group kind and shows up as
        /// unset.
        /// </summary>
        UserCreated = 1,
        ProfitAndLossGrouping
    }
}
