/*
 * Holds the data shapes for a bookkeeping screen: VAT code lookups, per-appendix problems, the
 * result of a booking run, editable draft ledger lines and summary rows for completed bookings.
 * DraftLine is the only mutable type; it derives its signed amount, currency amount and readiness
 * flags from its own fields, so these stay current as the grid edits the line. The records are
 * immutable value carriers.
 */
using Microsoft.Extensions.Logging;
using Qualara.Accounting.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

public sealed record VatCode(int Id, string Code, string Name, decimal Rate, decimal? DeductionRate)
{
    /// <summary>
    /// Falls back to Code alone when Name is blank or repeats it; for example Code "25" with Name
    /// "High" gives "25 High".
    /// </summary>
    public string Caption => string.IsNullOrWhiteSpace(Name) || Name == Code ? Code : $"{Code} {Name}";
}

public sealed record AppendixProblem(int AppendixNo, int? LineId, DateTimeOffset? Date, string Text)
{
    public bool IsClosedPeriod { get; init; }
}

public sealed record BookingOutcome(
    BookDraftEntriesResultCode Result,
    int? BookingOperationId,
    IReadOnlyList<AppendixProblem> Problems,
    bool WasAlreadyRunning);

public sealed class DraftLine
{
    // Local only — survives edits so the grid keeps its scroll and focus position.
    public Guid Key { get; } = Guid.NewGuid();
    public int? Id { get; set; }            // server line id (entryId)
    public int? AppendixNo { get; set; }
    public EntryKind Kind { get; set; } = EntryKind.Financial;
    public DateTimeOffset Date { get; set; }
    public int? AccountId { get; set; }
    public int? ContraAccountId { get; set; } // optional
    public int? ActorId { get; set; }
    public decimal? Debit { get; set; }
    public decimal? Credit { get; set; }
    public int? VatTypeId { get; set; }
    public string Description { get; set; } = "";
    public string? InvoiceIdentifier { get; set; }
    public DateTimeOffset? DueDate { get; set; }
    public string? RequisitionNumber { get; set; }
    public string? AlternativeAppendixNumber { get; set; }
    public int? OrganizationalUnitId { get; set; }
    public int? CurrencyId { get; set; }
    public decimal? CurrencyRate { get; set; }
    public bool CurrencyChanged { get; set; }
    public List<(int ReferenceEntryId, decimal Amount)> Settlements { get; set; } = [];
    /// <summary>The inbox mail linked to the line's appendix from its row; local only.</summary>
    public int? MailId { get; set; }

    /// <summary>Amount expressed in the chosen currency.</summary>
    public decimal? CurrencyAmount => CurrencyId is { } && CurrencyRate is > 0
        ? Math.Round(Amount * 100m / CurrencyRate.Value, 2, MidpointRounding.AwayFromZero)
        : null;

    /// <summary>
    /// Multiplies by the rate over 100 and rounds to cents, reversing the division in
    /// CurrencyAmount up to rounding; for example 150 at rate 1050 gives 1575.00.
    /// </summary>
    public static decimal ToBooks(decimal amount, decimal rate)
        => Math.Round(amount * rate / 100m, 2, MidpointRounding.AwayFromZero);

    public bool CanEdit { get; set; } = true;
    public bool CanDelete { get; set; } = true;
    public bool IsProtected { get; set; }
    public bool IsSaving { get; set; }
    public bool IsDirty { get; set; }
    public string? SaveError { get; set; }

    /// <summary>
    /// Debit counts positive and credit negative, with a missing side taken as zero; debit 100 with
    /// credit 30 gives 70.
    /// </summary>
    public decimal Amount => (Debit ?? 0) - (Credit ?? 0);
    /// <summary>
    /// A line whose debit and credit cancel to zero is never complete, and any kind other than
    /// Financial also needs an actor.
    /// </summary>
    public bool IsComplete => AppendixNo is { } && AccountId is { } && !string.IsNullOrWhiteSpace(Description)
        && Amount != 0 && (Kind == EntryKind.Financial || ActorId is { });

    public bool IsBlank => AccountId is null && ContraAccountId is null && Debit is null
        && Credit is null && string.IsNullOrWhiteSpace(Description);

    /// <summary>
    /// The copy is shallow, so it keeps the same Key and shares the Settlements list with the
    /// original.
    /// </summary>
    public DraftLine Copy() => (DraftLine)MemberwiseClone();
}

public sealed record BookingRow(
    int Id,
    int Number,
    DateTimeOffset BookedAt,
    string Draft,
    string User,
    int Count,
    decimal Amount,
    int? AppendixFrom,
    int? AppendixTo,
    string? Export)
{
    public bool IsExportedToBusinessCentral { get; init; }
}
