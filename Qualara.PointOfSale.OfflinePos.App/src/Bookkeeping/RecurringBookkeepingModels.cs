/*
 * Holds the data shapes for recurring bookkeeping: a read-only summary of a template for listing,
 * a mutable form for editing a template and its lines, a record of each occurrence, and the result
 * of a run. The form keeps its editable lines together with the ids of lines removed during
 * editing, and derives its imbalance from those lines. An occurrence turns its state into a
 * localized label for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

public sealed record RecurringTemplateSummary(
    int Id,
    string Name,
    string Description,
    string? DraftName,
    RecurringAppendixPeriodKind Period,
    DateOnly? NextDate,
    DateOnly? LastDate,
    bool IsPaused,
    bool IsRunAutomatically,
    bool HasFailedOccurrences);

public sealed class RecurringTemplateForm
{
    public int? Id { get; set; }
    public string Name { get; set; } = "";
    public string Description { get; set; } = "";
    public RecurringAppendixPeriodKind Period { get; set; } = RecurringAppendixPeriodKind.Monthly;
    public RecurringAppendixDayOfMonthKind DayKind { get; set; } = RecurringAppendixDayOfMonthKind.FixedDay;
    public int? DayOfMonth { get; set; }
    public DateOnly StartDate { get; set; } = DateOnly.FromDateTime(DateTime.Today);
    public DateOnly? ExpiryDate { get; set; }
    public int? DraftId { get; set; }
    public bool IsPaused { get; set; }
    public bool IsRunAutomatically { get; set; }
    public int LeadDays { get; set; }
    public DateOnly? NextDate { get; set; }
    public bool HasFailedOccurrences { get; set; }
    public List<RecurringLineForm> Lines { get; set; } = [];
    /// <summary>
    /// Ids of existing lines that were dropped while editing; the list has no setter, so callers
    /// add to it rather than replace it.
    /// </summary>
    public List<int> RemovedLineIds { get; } = [];

    /// <summary>
    /// Sums the amounts of only those lines that have no contra account. For example, lines of 100
    /// and -60 without a contra account plus a line of 50 with one give 40.
    /// </summary>
    public decimal Difference => Lines.Where(it => it.ContraAccountId is null).Sum(it => it.Amount);
}

public sealed class RecurringLineForm
{
    public int? Id { get; set; }
    public EntryKind Kind { get; set; } = EntryKind.Financial;
    public int? AccountId { get; set; }
    public int? ContraAccountId { get; set; }
    public int? VatTypeId { get; set; }
    public int? ActorId { get; set; }
    public string? ActorName { get; set; }
    public decimal Amount { get; set; }
    public string Description { get; set; } = "";
    public int? DueDateOffsetDays { get; set; }
    public AccountingAllocationKind? AllocationKind { get; set; }
    public int? OrganizationalUnitId { get; set; }

    /// <summary>
    /// A line needs a nonzero amount, plus an account for financial entries or an actor for any
    /// other kind; contra account and VAT are not required.
    /// </summary>
    public bool IsComplete => Amount != 0 && (Kind == EntryKind.Financial ? AccountId is not null : ActorId is not null);
    /// <summary>
    /// Kind, VAT, due-date offset, allocation and unit are not checked, so a line that sets only
    /// those still counts as empty.
    /// </summary>
    public bool IsEmpty => AccountId is null && ContraAccountId is null && ActorId is null && Amount == 0 && string.IsNullOrWhiteSpace(Description);
}

public sealed record RecurringOccurrence(
    int Id,
    string Template,
    DateOnly Date,
    DateOnly? FinancialDate,
    RecurringAppendixOccurrenceState State,
    int? AppendixNo,
    string? Error)
{
    /// <summary>
    /// Any state not listed falls back to the enum name, which is not localized.
    /// </summary>
    public string StateText => State switch
    {
        RecurringAppendixOccurrenceState.Generated => Texts.L("Oprettet"),
        RecurringAppendixOccurrenceState.Skipped => Texts.L("Sprunget over"),
        RecurringAppendixOccurrenceState.Failed => Texts.L("Fejlet"),
        RecurringAppendixOccurrenceState.Reverted => Texts.L("Tilbageført"),
        RecurringAppendixOccurrenceState.Queued => Texts.L("I gang"),
        _ => State.ToString()
    };
}

public sealed record RecurringRunOutcome(string Message, bool IsProblem)
{
    public bool AsksRunAgain { get; init; }
    public bool AsksClosedPeriod { get; init; }
    public bool CanPostOnDate { get; init; }
    public DateOnly? OccurrenceDate { get; init; }
    public DateOnly? FinancialDate { get; init; }
    public DateOnly? FirstOpenDate { get; init; }
}
