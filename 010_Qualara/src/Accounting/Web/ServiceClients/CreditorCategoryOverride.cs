using System;
using System.Diagnostics;
using Qualara.Core.Contract.Api.OrganizationalUnits;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
///     Represents creditor category override model.
/// </summary>
[DebuggerDisplay("CreditorCategoryOverride Id={Id}")]
public class CreditorCategoryOverride
{
    /// <summary>
    ///     Gets or sets the bank payment kind for the creditor category.
    /// </summary>
    public BankPaymentKind? BankPaymentKind { get; set; }

    /// <summary>
    /// Links the override to its category by system name rather than id.
    /// </summary>
    public string CreditorCategorySystemName { get; set; }

    /// <summary>
    ///     Gets or sets the currency for the category.
    /// </summary>
    public int? CurrencyId { get; set; }

    /// <summary>
    ///     Gets or sets the default draft entry account.
    /// </summary>
    public FinancialAccount DefaultDraftEntryAccount { get; set; }

    /// <summary>
    ///     Gets or sets the identifier of the default draft entry account, used for input values.
    /// </summary>
    public int? DefaultDraftEntryAccountId { get; set; }

    /// <summary>
    ///     Gets or sets the default draft entry description.
    /// </summary>
    public string DefaultDraftEntryDescription { get; set; }

    /// <summary>
    ///     Gets or sets the default organizational unit id.
    /// </summary>
    public int? DefaultOrganizationalUnitId { get; set; }

    /// <summary>
    ///     Gets or sets the default other payer.
    /// </summary>
    public int? DefaultOtherPayerId { get; set; }

    /// <summary>
    ///     Gets or sets the default VAT type.
    /// </summary>
    public VatType DefaultVatType { get; set; }

    /// <summary>
    ///     Gets or sets the identifier of the default VAT type, used for input values.
    /// </summary>
    public int? DefaultVatTypeId { get; set; }

    /// <summary>
    ///     Gets or sets the discount account.
    /// </summary>
    public FinancialAccount DiscountAccount { get; set; }

    /// <summary>
    ///     Gets or sets the identifier of the discount account.
    /// </summary>
    public int? DiscountAccountId { get; set; }

    /// <summary>
    ///     Gets or sets the Id.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// True if should inherit bank payment kind from category.
    /// </summary>
    public bool InheritBankPaymentKindFromCategory { get; set; }


    /// <summary>
    /// True if should inherit currency from category.
    /// </summary>
    public bool InheritCurrencyFromCategory { get; set; }


    /// <summary>
    /// True if should inherit default draft entry account from category.
    /// </summary>
    public bool InheritDefaultDraftEntryAccountFromCategory { get; set; }


    /// <summary>
    /// True if should inherit default draft entry description from category.
    /// </summary>
    public bool InheritDefaultDraftEntryDescriptionFromCategory { get; set; }


    /// <summary>
    /// True if should inherit default organizational unit Id from category.
    /// </summary>
    public bool InheritDefaultOrganizationalUnitIdFromCategory { get; set; }

    /// <summary>
    /// True if should inherit default VAT type from category.
    /// </summary>
    public bool InheritDefaultVatTypeFromCategory { get; set; }

    /// <summary>
    /// True if should inherit discount account from category.
    /// </summary>
    public bool InheritDiscountAccountFromCategory { get; set; }

    /// <summary>
    /// True if should inherit payment term from category.
    /// </summary>
    public bool InheritPaymentTermFromCategory { get; set; }

    /// <summary>
    /// True if should inherit default other payer from category.
    /// </summary>
    public bool InheritDefaultOtherPayerFromCategory { get; set; }

    /// <summary>
    ///     Gets or sets the organizational unit id.
    /// </summary>
    public int OrganizationalUnitId { get; set; }

    /// <summary>
    ///     Gets or sets the owner id.
    /// </summary>
    public int OwnerId { get; set; }

    /// <summary>
    ///     Gets or sets the payment term.
    /// </summary>
    public PaymentTerm PaymentTerm { get; set; }

    /// <summary>
    ///     Gets or sets the id of the payment term.
    /// </summary>
    public int? PaymentTermId { get; set; }

    /// <summary>
    ///     Gets or sets the record kind.
    /// </summary>
    public InheritanceRecordKind RecordKind { get; set; }

    /// <summary>
    ///     Gets or sets the time when the record was updated last time.
    /// </summary>
    public DateTimeOffset UpdatedAt { get; set; }
}
