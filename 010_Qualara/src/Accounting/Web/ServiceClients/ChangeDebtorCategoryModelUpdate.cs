/*
 * Update for a debtor category covering credit terms, default selections, ledger accounts,
 * required invoice fields and delivery channels. Each property is wrapped in Optional; the
 * nullable inner types on ids, credit limit and interest rate let null be sent, while the boolean
 * flags take only true or false.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ChangeDebtorCategoryModelUpdate : IModelUpdateContract<DebtorCategory>
    {
        public Optional<decimal?> CreditLimit { get; set; }
        public Optional<int?> CurrencyId { get; set; }
        public Optional<int?> DefaultOrganizationalUnitId { get; set; }
        public Optional<int?> DefaultSalesPriceTypeId { get; set; }
        /// <summary>
        /// Discount, sales and service sales accounts each come as a pair, one plain and one
        /// WithoutVat variant, set independently.
        /// </summary>
        public Optional<int?> DiscountAccountId { get; set; }
        public Optional<int?> DiscountAccountWithoutVatId { get; set; }
        public Optional<string?> DisplayName { get; set; }
        public Optional<bool> ExemptVat { get; set; }
        public Optional<int?> FinancialAccountId { get; set; }
        public Optional<decimal?> InterestRate { get; set; }
        public Optional<bool> IsContactPersonRequired { get; set; }
        public Optional<bool> IsCustomerReferenceRequired { get; set; }
        public Optional<bool> IsRequestorRequired { get; set; }
        public Optional<int?> PaymentTermId { get; set; }
        public Optional<int?> ReminderFeeAccountId { get; set; }
        public Optional<int?> SalesAccountId { get; set; }
        public Optional<int?> SalesAccountWithoutVatId { get; set; }
        public Optional<int?> ServiceSalesAccountId { get; set; }
        public Optional<int?> ServiceSalesAccountWithoutVatId { get; set; }
        public Optional<bool> ShouldForceBulkInvoicing { get; set; }
        /// <summary>
        /// The Support flags cover EAN, email, invoice by email, print and print invoice as
        /// separate switches.
        /// </summary>
        public Optional<bool> SupportEan { get; set; }
        public Optional<bool> SupportEmail { get; set; }
        public Optional<bool> SupportInvoiceByEmail { get; set; }
        public Optional<bool> SupportPrint { get; set; }
        public Optional<bool> SupportPrintInvoice { get; set; }
        public Optional<bool> SuppressReminders { get; set; }
        public Optional<bool> UseCostPrices { get; set; }
    }
}
