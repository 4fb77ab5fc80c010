using Qualara.Accounting.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;
/// ActorDefaults
/// <summary>
/// AccountId: A populated value means that the NEW voucher will default to this account number. 
/// ContraAccountId: A populated value means that the NEW voucher will default to this account number, for contraAccount (destination account) value. 
/// VatTypeId: A populated value means that the NEW voucher will default to this VAT Type. 
/// Description: A populated value means that the NEW voucher will default to this description. 
/// DueDate: A populated value means that the NEW voucher will default to this due date. 
/// </summary>
public sealed record ActorDefaults(
    int? AccountId,
    int? ContraAccountId,
    int? VatTypeId,
    string? Description,
    DateTimeOffset? DueDate);

/// BankDraft
/// <summary>
/// Represents metadata about an AIIA bank draft (template), not the draft itself.
/// </summary>
public sealed record BankDraft(
    int Id,
    string Name,
    int? AccountNumber,
    int LineCount,
    int? TargetDraftId,
    int ThresholdInDays,
    bool IsAiia,
    bool IsAiiaConnected,
    bool ShowMatched)
{
    /// DateColumn
    public string? DateColumn { get; init; }

    /// TextColumn
    public string? TextColumn { get; init; }

    /// AmountColumn
    public string? AmountColumn { get; init; }

    /// IgnoreBefore
    public DateTimeOffset? IgnoreBefore { get; init; }
}

/// <summary>
/// Bank balance as reported by AIIA.
/// </summary>
public sealed record BankBalance(
    decimal? Booked,
    decimal? Bank,
    string BankAccount,
    DateTimeOffset? LastSynchronized,
    AiiaAccountSyncStatus? SyncStatus,
    bool IsLoginRequired,
    bool IsFailed)
{
    /// <summary>
    /// True only when the bank reported a balance; a null Bank is treated as no linked bank
    /// account, whatever BankAccount holds.
    /// </summary>
    public bool HasBankAccount => Bank.HasValue;
    /// <summary>
    /// Null unless both balances are present, so a missing side never counts as zero. Positive
    /// means the bank holds more than is booked, e.g. Bank 1200.50 and Booked 1000 give 200.50.
    /// </summary>
    public decimal? Difference => Bank.HasValue && Booked.HasValue ? Bank - Booked : null;
}

/// <summary>
/// Balance is non-nullable here, unlike Bank and Booked on BankBalance.
/// </summary>
public sealed record AiiaBankAccount(
    string Id,
    string Caption,
    decimal Balance);
