/*
 * Update for a creditor category: defaults used for draft entries, account ids for the category
 * and discounts, payment term, currency, VAT settings and bank payment kind. Every field is
 * Optional, and the nullable inner types on ids and text let null be sent as a value, distinct
 * from leaving the field out.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ChangeCreditorCategoryModelUpdate : IModelUpdateContract<CreditorCategory>
    {
        public Optional<BankPaymentKind?> BankPaymentKind { get; set; }
        public Optional<int?> CurrencyId { get; set; }
        public Optional<int?> CustomVatTypeId { get; set; }
        public Optional<int?> DefaultDraftEntryAccountId { get; set; }
        public Optional<string?> DefaultDraftEntryDescription { get; set; }
        public Optional<int?> DefaultOrganizationalUnitId { get; set; }
        public Optional<int?> DefaultOtherPayerId { get; set; }
        public Optional<int?> DefaultVatTypeId { get; set; }
        public Optional<int?> DiscountAccountId { get; set; }
        public Optional<string?> DisplayName { get; set; }
        public Optional<bool> ExemptVat { get; set; }
        public Optional<int?> FinancialAccountId { get; set; }
        public Optional<int?> PaymentTermId { get; set; }
    }
}
