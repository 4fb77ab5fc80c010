namespace Qualara.SyncTool.Ai;

/// <summary>
/// One user's allowed hour products; an empty list is a valid value. Equality of this record
/// compares the list by reference, not by its items, so two changes with equal contents but
/// separate lists are unequal. The same holds for the Groups list of NewUser, while
/// ActionCodeChange and CompanyPaymentInfoChange, holding only strings and nullable values, compare
/// fully by content.
/// </summary>
public sealed record TaskAssigneeHourProductChange(
    string User,
    IReadOnlyList<string> HourProducts);

/// <summary>
/// Declarative description of a user that should exist and be a
/// member of one or more groups.
/// </summary>
/// <param name="Login">Login name of the user.</param>
/// <param name="DisplayName">Display name of the user.</param>
/// <param name="Email">E-mail address of the user, if any.</param>
/// <param name="Unit">Tenant/unit/team the user is attached to.</param>
/// <param name="Groups">Group name(s) to grant. May be empty.</param>
public sealed record NewUser(
    string Login,
    string DisplayName,
    string? Email = null,
    string? Unit = null,
    IReadOnlyList<string>? Groups = null);

/// <summary>
/// Describes one <c>actioncode</c> row to upsert. All fields except
/// <see cref="SystemName"/> are optional.
/// </summary>
/// <param name="SystemName">Required key — the canonical <c>actioncode.systemname</c>.</param>
/// <param name="Kind"><c>actioncode.kind</c> value.</param>
/// <param name="Account">Account reference (<c>actioncode.Account</c>).</param>
public sealed record ActionCodeChange(
    string SystemName,
    string? DisplayName = null,
    string? Kind = null,
    int? Account = null,
    bool? UseCostPrice = null,
    bool? ExemptVat = null,
    bool? IsCostOnly = null,
    bool? PrintOnSalesOrder = null,
    bool? PrintOnInvoice = null,
    bool? IncludedInRevenue = null,
    bool? IncludedInDb = null);

/// <summary>Company payment-info fields that can be updated via <c>companypaymentinfo</c> rows.</summary>
public sealed record CompanyPaymentInfoChange(
    string? FiCreditorNumber = null,
    string? BankName = null,
    string? BankClearingNumber = null,
    string? BankAccountNumber = null,
    string? Iban = null,
    string? Bic = null,
    string? InvoiceEmail = null,
    string? PaymentIdBasedOn = null);
