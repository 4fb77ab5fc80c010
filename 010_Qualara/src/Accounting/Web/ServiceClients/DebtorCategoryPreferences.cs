/*
 * Holds debtor category settings in resolved form: financial accounts as objects, a nullable
 * credit limit, currency, unit, price type and interest rate, and plain booleans for the
 * required-field, delivery and reminder switches.
 */
using System.Text.Json.Nodes;

namespace Qualara.Accounting.Web.ServiceClients;

public class DebtorCategoryPreferences
{
    public decimal? CreditLimit { get; set; }

    public int? CurrencyId { get; set; }

    /// <summary>
    /// Carries the whole debtor category alongside the flattened values.
    /// </summary>
    public DebtorCategory DebtorCategory { get; set; }

    public int? DefaultOrganizationalUnitId { get; set; }

    public int? DefaultSalesPriceTypeId { get; set; }

    public FinancialAccount DiscountAccount { get; set; }

    public FinancialAccount DiscountAccountWithoutVat { get; set; }

    public bool ExemptVat { get; set; }

    public FinancialAccount FinancialAccount { get; set; }

    public decimal? InterestRate { get; set; }

    /// <summary>
    /// These required-field switches are plain booleans, matching the category model rather than
    /// the override record.
    /// </summary>
    public bool IsContactPersonRequired { get; set; }

    public bool IsCustomerReferenceRequired { get; set; }

    public bool IsRequestorRequired { get; set; }

    public PaymentTerm PaymentTerm { get; set; }

    public FinancialAccount ReminderFeeAccount { get; set; }

    public FinancialAccount SalesAccount { get; set; }

    public FinancialAccount SalesAccountWithoutVat { get; set; }

    public FinancialAccount ServiceSalesAccount { get; set; }

    public FinancialAccount ServiceSalesAccountWithoutVat { get; set; }

    /// <summary>
    /// Plain booleans here, where the override record uses OverrideMode for the same switches.
    /// </summary>
    public bool ShouldForceBulkInvoicing { get; set; }

    public bool SupportEan { get; set; }

    public bool SupportEmail { get; set; }

    public bool SupportInvoiceByEmail { get; set; }

    public bool SupportPrint { get; set; }

    public bool SupportPrintInvoice { get; set; }

    public bool SuppressReminders { get; set; }

    public bool UseCostPrices { get; set; }
}
