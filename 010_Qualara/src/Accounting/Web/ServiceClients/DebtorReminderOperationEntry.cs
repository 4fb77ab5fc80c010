using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
///     Represents model of debtor reminder operation entry.
/// </summary>
[DebuggerDisplay("DebtorReminderOperationEntry Id={Id}")]
public class DebtorReminderOperationEntry
{
    /// <summary>
    ///     Gets or sets the financial entries to which the reminder fee applies.
    /// </summary>
    public IList<FinancialEntry> Entries { get; set; }

    /// <summary>
    ///     Gets or sets the id.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// Id of the owning DebtorReminderOperation.
    /// </summary>
    public int OperationId { get; set; }

    /// <summary>
    ///     Gets or sets value remaining amount.
    /// </summary>
    public decimal RemainingAmount { get; set; }

    /// <summary>
    ///     Gets or sets the appendix for which the reminder fee was entered.
    /// </summary>
    public Appendix ReminderAppendix { get; set; }

    /// <summary>
    ///     Gets or sets the reminder kind.
    /// </summary>
    public DebtorReminderKind ReminderKind { get; set; }

    #region Constructors

    public DebtorReminderOperationEntry()
    {
        // Starts empty; an entry may list no financial entries.
        Entries = new List<FinancialEntry>();
    }

    #endregion
}
