/*
 * Client model of an accounting draft: its identity and names, defaults for entries such as the
 * entry type and selected cell, the appendix number series, deleted, hidden and system flags, and
 * creation and update audit info.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// The display string is built with nameof, so renaming Id keeps it working.
/// </summary>
[DebuggerDisplay("Draft " + nameof(Id) + "={" + nameof(Id) + "}")]
public class Draft
{
    public AccountingNumberSeries AppendixNumberSeries { get; set; }

    /// <summary>
    /// Information about the creation of the entity
    /// </summary>
    public ModificationInfo CreatedInfo { get; set; }

    public EntryType DefaultEntryType { get; set; }

    /// <summary>
    /// Both the entry type object and its id are carried, and nothing here keeps them in step.
    /// </summary>
    public int DefaultEntryTypeId { get; set; }

    public required DefaultSelectedCellKind DefaultSelectedCell { get; set; }

    public string Description { get; set; }

    public string DisplayName { get; set; }

    public DraftType DraftType { get; set; }

    public int Id { get; set; }

    public string Identifier { get; set; }

    public bool IsAutoBookPossible { get; set; }

    public bool IsCostDraft { get; set; }

    public bool IsDeleted { get; set; }

    public bool IsHidden { get; set; }

    public bool IsSystem { get; set; }

    public int MetadataRecordId { get; set; }

    public int? OrganizationalUnitId { get; set; }

    public bool SkipSetDraftEntriesVatTypeAutomatically { get; set; }

    /// <summary>
    /// Information about the last update of the entity
    /// </summary>
    public ModificationInfo UpdatedInfo { get; set; }
}
