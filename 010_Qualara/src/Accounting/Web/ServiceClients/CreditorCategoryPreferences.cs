/*
 * Holds creditor category settings in resolved form, with accounts, VAT types and payment term as
 * objects plus nullable currency, unit and other-payer ids and a bank payment kind, without the id
 * input fields.
 */
using System.Text.Json.Nodes;

namespace Qualara.Accounting.Web.ServiceClients;

public class CreditorCategoryPreferences
{
    public BankPaymentKind? BankPaymentKind { get; set; }

    public int? CurrencyId { get; set; }

    public VatType CustomVatType { get; set; }

    public FinancialAccount DefaultDraftEntryAccount { get; set; }

    public string DefaultDraftEntryDescription { get; set; }

    public int? DefaultOrganizationalUnitId { get; set; }

    public int? DefaultOtherPayerId { get; set; }

    public VatType DefaultVatType { get; set; }

    public FinancialAccount DiscountAccount { get; set; }

    public FinancialAccount FinancialAccount { get; set; }

    public PaymentTerm PaymentTerm { get; set; }
}
