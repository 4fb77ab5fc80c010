using System;
using System.Collections.Generic;
using System.Diagnostics;
using Qualara.Core.Contract.Api.OrganizationalUnits;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
///     Represents debtor reminder operation model.
/// </summary>
[DebuggerDisplay("DebtorReminderOperation Id={Id}")]
public class DebtorReminderOperation
{
    /// <summary>
    ///     Gets or sets the actor Id who executed this operation.
    /// </summary>
    public int ActorId { get; set; }

    /// <summary>
    ///     Gets or sets the entries.
    /// </summary>
    public IList<DebtorReminderOperationEntry> Entries { get; set; }

    /// <summary>
    ///     Gets or sets a value indicating when this operation was successfully executed.
    /// </summary>
    public DateTimeOffset ExecutedAt { get; set; }

    /// <summary>
    ///     Gets or sets the id.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    ///     Gets or sets the metadata record model.
    /// </summary>
    public AccountingMetadataRecord MetadataRecord { get; set; }

    /// <summary>
    ///     Gets or sets the metadata record model id.
    /// </summary>
    public int MetadataRecordId { get; set; }

    /// <summary>
    ///     Gets or sets the organizational unit id.
    /// </summary>
    public int OrganizationalUnitId { get; set; }

    #region Constructors

    /// <summary>
    /// Entries starts empty so an operation with no entries still enumerates safely.
    /// </summary>
    public DebtorReminderOperation()
    {
        Entries = new List<DebtorReminderOperationEntry>();
    }

    #endregion
}
