using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// Rule(s) to filter due debtor entries to be included into a reminder run.
/// </summary>
public class DueDebtorEntriesFilter
{
    /// <summary>
    /// Gets or sets the filter for the current due date.
    /// </summary>
    public Optional<Range<DateTimeOffset?>> CurrentDueDate { get; set; }

    /// <summary>
    /// Gets or sets the id of the debtor.
    /// </summary>
    public Optional<int> DebtorId { get; set; }

    /// <summary>
    /// Gets or sets the reminder kinds to filter the entries by.
    /// </summary>
    public Optional<IList<EntriesCurrentReminderKind>> DueReminderKinds { get; set; }

    /// <summary>
    /// Gets or sets the boolean filter options for later unsettled payment.
    /// </summary>
    public Optional<BoolFilterOptions> HasLaterUnsettledPayment { get; set; }

    /// <summary>
    /// Gets or sets the list of entry ids to exclude from the result.
    /// </summary>
    public Optional<IReadOnlyList<int>> IdsToExclude { get; set; }

    /// <summary>
    /// Gets or sets the nullable date range filter for the next reminder date.
    /// </summary>
    public Optional<NullableDateRangeFilter> NextReminderDate { get; set; }

    /// <summary>
    /// Gets or sets the list of organizational unit ids to filter by.
    /// </summary>
    public Optional<IList<int>> OrganizationalUnitIds { get; set; }

    /// <summary>
    /// Gets or sets the filter for the remaining amount to pay.
    /// </summary>
    public Optional<Range<decimal?>> Remaining { get; set; }
}
