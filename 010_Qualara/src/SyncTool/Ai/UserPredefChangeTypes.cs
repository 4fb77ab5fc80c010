namespace Qualara.SyncTool.Ai;

// Change-payload records for the user pre-definition types.
// Each payload is a patch: it carries the row key plus only the attributes to change.

/// <summary>Stock pre-definition patch — key: stock name.</summary>
public sealed record StockDraftChange(
    string Name,
    string CopyOf,
    string? Unit = null,
    string? Description = null,
    bool GenerateAccounting = false,
    bool AutoBook = false,
    int? ContraAccount = null);

/// <summary>Stock unit pre-definition patch — key: unit.</summary>
public sealed record StockUnitChange(
    string Unit,
    string StockUnit);

/// <summary>Reminder step pre-definition patch — key: reminder step.</summary>
public sealed record ReminderStepChange(
    int Step,
    int? Days = null,
    decimal? FeeAmount = null,
    string? FeeText = null,
    string? Text = null);

/// <summary>Payment option account pre-definition patch — key: payment option.</summary>
public sealed record PaymentOptionAccountChange(
    string Option,
    int? Account = null,
    bool? Enabled = null);

/// <summary>VAT type account pre-definition patch — key: VAT type code.</summary>
public sealed record VatTypeAccountChange(
    string Code,
    int? Account = null,
    int? UsedVatAccount = null,
    decimal? Rate = null,
    decimal? UsedVatRate = null,
    string? StandardVatType = null,
    int? EuIncomingAccount = null,
    int? EuReverseAccount = null);

/// <summary>Actor category pre-definition patch — key: actor category.</summary>
public sealed record ActorCategoryChange(
    string Category,
    int? Account = null,
    string? BankPaymentKind = null);
