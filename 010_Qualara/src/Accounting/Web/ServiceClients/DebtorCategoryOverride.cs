using System;
using System.Diagnostics;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.OrganizationalUnits;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
///     Represents debtor category override model.
/// </summary>
[DebuggerDisplay("DebtorCategoryOverride Id={Id}")]
public class DebtorCategoryOverride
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
    /// Links the override to its category by system name rather than id.
    /// </summary>
    public string DebtorCategorySystemName { get; set; }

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
    ///     Gets or sets the Id.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// True if should inherit credit limit.
    /// </summary>
    public bool InheritCreditLimit { get; set; }
    /// <summary>
    /// True if should inherit currency from category.
    /// </summary>
    public bool InheritCurrencyFromCategory { get; set; }
    /// <summary>
    /// True if should inherit default organizational unit Id from category.
    /// </summary>
    public bool InheritDefaultOrganizationalUnitIdFromCategory { get; set; }
    /// <summary>
    /// True if should inherit default sales price type from category.
    /// </summary>
    public bool InheritDefaultSalesPriceTypeIdFromCategory { get; set; }
    /// <summary>
    /// True if should inherit discount account from category.
    /// </summary>
    public bool InheritDiscountAccountFromCategory { get; set; }
    /// <summary>
    /// True if should inherit discount account without VAT from category.
    /// </summary>
    public bool InheritDiscountAccountWithoutVatFromCategory { get; set; }
    /// <summary>
    /// True if should inherit payment term from category.
    /// </summary>
    public bool InheritPaymentTermFromCategory { get; set; }
    /// <summary>
    /// True if should inherit reminder fee account from category.
    /// </summary>
    public bool InheritReminderFeeAccountFromCategory { get; set; }

    /// <summary>
    /// True if should inherit sales account from category.
    /// </summary>
    public bool InheritSalesAccountFromCategory { get; set; }

    /// <summary>
    /// True if should inherit sales account without VAT from category.
    /// </summary>
    public bool InheritSalesAccountWithoutVatFromCategory { get; set; }

    /// <summary>
    /// True if should inherit service sales account from category.
    /// </summary>
    public bool InheritServiceSalesAccountFromCategory { get; set; }

    /// <summary>
    /// True if should inherit service sales account without VAT from category.
    /// </summary>
    public bool InheritServiceSalesAccountWithoutVatFromCategory { get; set; }

    /// <summary>
    ///     Gets or sets a value indicating whether this is contact person required.
    /// </summary>
    public OverrideMode IsContactPersonRequired { get; set; }

    /// <summary>
    ///     Gets or sets a value indicating whether the ICustomerReference field is required.
    /// </summary>
    public OverrideMode IsCustomerReferenceRequired { get; set; }

    /// <summary>
    ///     Gets or sets a value indicating whether this is requestor required.
    /// </summary>
    public OverrideMode IsRequestorRequired { get; set; }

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
    ///     Gets or sets the override mode for forcing bulk invoicing.
    /// </summary>
    public OverrideMode ShouldForceBulkInvoicing { get; set; }

    /// <summary>
    ///     Gets or sets a value whether the debtor should support Ean.
    /// </summary>
    public OverrideMode SupportEan { get; set; }

    /// <summary>
    ///     Gets or sets a value whether the debtor should support Email.
    /// </summary>
    public OverrideMode SupportEmail { get; set; }

    /// <summary>
    ///     Gets or sets a value whether the debtor should support Email as default delivery method.
    /// </summary>
    public OverrideMode SupportInvoiceByEmail { get; set; }

    /// <summary>
    ///     Gets or sets a value whether the debtor should support Print.
    /// </summary>
    public OverrideMode SupportPrint { get; set; }

    /// <summary>
    ///     Gets or sets a value whether the debtor should support Invoice Print as default delivery method.
    /// </summary>
    public OverrideMode SupportPrintInvoice { get; set; }

    /// <summary>
    ///     Gets or sets the override mode for suppressing reminders.
    /// </summary>
    public OverrideMode SuppressReminders { get; set; }

    /// <summary>
    ///     Gets or sets the time when the record was updated last time.
    /// </summary>
    public DateTimeOffset UpdatedAt { get; set; }

    /// <summary>
    ///     Gets or sets the cost price type.
    /// </summary>
    public OverrideMode UseCostPrices { get; set; }
}
