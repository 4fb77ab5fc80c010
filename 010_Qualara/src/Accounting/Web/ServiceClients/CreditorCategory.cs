using System.Diagnostics;
using Qualara.Core.Contract.Api.OrganizationalUnits;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
///     Represents creditor category model.
/// </summary>
[DebuggerDisplay("CreditorCategory Id={Id} SystemName={SystemName}")]
public class CreditorCategory
{
    /// <summary>
    ///     Gets or sets the bank payment kind for the creditor category.
    /// </summary>
    public BankPaymentKind? BankPaymentKind { get; set; }

    /// <summary>
    ///     Gets or sets the currency for the category.
    /// </summary>
    public int? CurrencyId { get; set; }

    /// <summary>
    ///     Gets or sets the custom VAT type, if any.
    /// </summary>
    public VatType CustomVatType { get; set; }

    /// <summary>
    ///     Gets or sets the identifier of the custom VAT type, used for input values.
    /// </summary>
    public int? CustomVatTypeId { get; set; }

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
    /// Nullable; null means no default other payer is set.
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
    ///     Gets or sets the display name.
    /// </summary>
    public string DisplayName { get; set; }

    /// <summary>
    ///     True if this creditor is exempt from VAT.
    /// </summary>
    public bool ExemptVat { get; set; }

    /// <summary>
    ///     Gets or sets the related financial account.
    /// </summary>
    public FinancialAccount FinancialAccount { get; set; }

    /// <summary>
    ///     Gets or sets the financial account identifier.
    /// </summary>
    public int? FinancialAccountId { get; set; }

    /// <summary>
    ///     Gets or sets the record id.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    ///     Gets or sets the payment term.
    /// </summary>
    public PaymentTerm PaymentTerm { get; set; }

    /// <summary>
    ///     Gets or sets the id of the payment term.
    /// </summary>
    public int? PaymentTermId { get; set; }

    /// <summary>
    ///     Gets or sets the system name.
    /// </summary>
    public string SystemName { get; set; }
}
