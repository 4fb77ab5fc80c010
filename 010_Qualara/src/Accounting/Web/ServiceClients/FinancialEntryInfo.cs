/*
 * Flattens a financial entry for list display, adding derived figures such as a nullable running
 * Balance, reminder state and dates, and flags for wrong debtor or creditor account cases. IsDraft
 * marks rows that come from drafts rather than posted entries. Unlike FinancialEntry, BookedAt,
 * CreatedAt and DraftEntryId are nullable here.
 */
using Qualara.Core.Contract.Api;
using System;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// The debugger shows the id, the amount and the draft flag, for example "Id:7 A:150.00 - True".
/// </summary>
[DebuggerDisplay("Id:{Id} A:{Amount} - {IsDraft}")]
public class FinancialEntryInfo
{
    public int? ActorId { get; set; }
    public string? AlternativeAppendixNumber { get; set; }
    public decimal Amount { get; set; }
    public int AppendixNo { get; set; }
    /// <summary>
    /// Nullable, so a row can carry no balance at all, which is different from a balance of zero.
    /// </summary>
    public decimal? Balance { get; set; }
    public DateTimeOffset? BookedAt { get; set; }
    public DateTimeOffset? CreatedAt { get; set; }
    /// <summary>
    /// The current reminder kind sits next to three per-level execution timestamps and the next
    /// reminder date, and each of them can be null on its own.
    /// </summary>
    public EntriesCurrentReminderKind? CurrentReminderKind { get; set; }
    public string Description { get; set; }
    public int? DraftEntryId { get; set; }
    public int DraftId { get; set; }
    public DateTimeOffset? DueDate { get; set; }
    public EntryType EntryType { get; set; }
    public FinancialAccount FinancialAccount { get; set; }
    public DateTimeOffset FinancialDate { get; set; }
    public int Id { get; set; }
    public string InvoiceIdentifier { get; set; }
    public bool IsDraft { get; set; }
    public bool IsWrongCreditorAccountCase { get; set; }
    public bool IsWrongDebtorAccountCase { get; set; }
    public DateTimeOffset? NextReminderDate { get; set; }
    public int OrganizationalUnitId { get; set; }
    public DateTimeOffset? Reminder1ExecutedAt { get; set; }
    public DateTimeOffset? Reminder2ExecutedAt { get; set; }
    public DateTimeOffset? Reminder3ExecutedAt { get; set; }
    public VatType VatType { get; set; }
}
