using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
///     Represents debtor category model.
/// </summary>
[DebuggerDisplay("DebtorCategory Id={Id} SystemName={SystemName}")]
public class DebtorCategory
{
    /// <summary>
    ///     Gets or sets the credit limit for all bank-giro debtors in category.
    /// </summary>
    public decimal? CreditLimit { get; set; }

    /// <summary>
    ///     Gets or sets the currency for the category.
    /// </summary>
    public int? CurrencyId { get; set; }

    /// <summary>
    ///     Gets or sets the default organizational unit id.
    /// </summary>
    public int? DefaultOrganizationalUnitId { get; set; }

    /// <summary>
    ///     Gets or sets the default sales price type.
    /// </summary>
    public int? DefaultSalesPriceTypeId { get; set; }

    /// <summary>
    ///     Gets or sets the discount account.
    /// </summary>
    public FinancialAccount DiscountAccount { get; set; }

    /// <summary>
    ///     Gets or sets the id of the discount account.
    /// </summary>
    public int? DiscountAccountId { get; set; }

    /// <summary>
    ///     Gets or sets the discount account without VAT.
    /// </summary>
    public FinancialAccount DiscountAccountWithoutVat { get; set; }

    /// <summary>
    ///     Gets or sets the id of the discount account without VAT.
    /// </summary>
    public int? DiscountAccountWithoutVatId { get; set; }

    /// <summary>
    ///     Gets or sets the display name.
    /// </summary>
    public string DisplayName { get; set; }

    /// <summary>
    ///     True if this debtor is exempt from VAT.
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
    ///     Gets or sets the Id.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    ///     Gets or sets the interest rate.
    /// </summary>
    public decimal? InterestRate { get; set; }

    /// <summary>
    ///     Gets or sets a value indicating whether this is contact person required.
    /// </summary>
    public bool IsContactPersonRequired { get; set; }

    /// <summary>
    ///     Gets or sets a value indicating whether the ICustomerReference field is required.
    /// </summary>
    public bool IsCustomerReferenceRequired { get; set; }

    /// <summary>
    ///     Gets or sets a value indicating whether this is requestor required.
    /// </summary>
    public bool IsRequestorRequired { get; set; }

    /// <summary>
    ///     Gets or sets the payment term.
    /// </summary>
    public PaymentTerm PaymentTerm { get; set; }

    /// <summary>
    ///     Gets or sets the id of the payment term.
    /// </summary>
    public int? PaymentTermId { get; set; }

    /// <summary>
    ///     Gets or sets the reminder fee account.
    /// </summary>
    public FinancialAccount ReminderFeeAccount { get; set; }

    /// <summary>
    ///     Gets or sets the id of the reminder fee account.
    /// </summary>
    public int? ReminderFeeAccountId { get; set; }

    /// <summary>
    ///     Gets or sets the sales account.
    /// </summary>
    public FinancialAccount SalesAccount { get; set; }

    /// <summary>
    ///     Gets or sets the id of the sales account.
    /// </summary>
    public int? SalesAccountId { get; set; }

    /// <summary>
    ///     Gets or sets the sales account without VAT.
    /// </summary>
    public FinancialAccount SalesAccountWithoutVat { get; set; }

    /// <summary>
    ///     Gets or sets the id of the sales account without VAT.
    /// </summary>
    public int? SalesAccountWithoutVatId { get; set; }

    /// <summary>
    ///     Gets or sets the service sales account.
    /// </summary>
    public FinancialAccount ServiceSalesAccount { get; set; }

    /// <summary>
    ///     Gets or sets the id of the service sales account.
    /// </summary>
    public int? ServiceSalesAccountId { get; set; }

    /// <summary>
    ///     Gets or sets the service sales account without VAT.
    /// </summary>
    public FinancialAccount ServiceSalesAccountWithoutVat { get; set; }

    /// <summary>
    ///     Gets or sets the id of the service sales account without VAT.
    /// </summary>
    public int? ServiceSalesAccountWithoutVatId { get; set; }

    /// <summary>
    ///     Gets or sets a value indicating whether [should force bulk invoicing].
    /// </summary>
    public bool ShouldForceBulkInvoicing { get; set; }

    /// <summary>
    ///     Gets or sets a value whether the debtor should support Ean.
    /// </summary>
    public bool SupportEan { get; set; }

    /// <summary>
    ///     Gets or sets a value whether the debtor should support Email.
    /// </summary>
    public bool SupportEmail { get; set; }

    /// <summary>
    ///     Gets or sets a value whether the debtor should support Email as default delivery method.
    /// </summary>
    public bool SupportInvoiceByEmail { get; set; }

    /// <summary>
    ///     Gets or sets a value whether the debtor should support Print.
    /// </summary>
    public bool SupportPrint { get; set; }

    /// <summary>
    ///     Gets or sets a value whether the debtor should support Invoice Print as default delivery method.
    /// </summary>
    public bool SupportPrintInvoice { get; set; }

    /// <summary>
    ///     Gets or sets a value indicating whether reminders for this debtor should be suppressed proactively.
    /// </summary>
    public bool SuppressReminders { get; set; }

    /// <summary>
    ///     Gets or sets the system name.
    /// </summary>
    public string SystemName { get; set; }

    /// <summary>
    ///     Gets or sets the cost price type.
    /// </summary>
    public bool UseCostPrices { get; set; }
}
