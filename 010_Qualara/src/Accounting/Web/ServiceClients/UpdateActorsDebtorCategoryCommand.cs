/*
 * Command applying debtor category settings to a list of actors within one organizational unit.
 * Only ActorIds and OrganizationalUnitId are required; every other member wraps its value in
 * Optional. The wrapped types vary by setting: account settings use AccountOverrideMode, the Is,
 * Support, Suppress, Should and UseCostPrices members use OverrideMode, and credit limit,
 * currency, payment term, sales price type, reminder fee account and default organizational unit
 * each have their own override type.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class UpdateActorsDebtorCategoryCommand : ICommand
{
    /// <summary>
    /// Required, so an initializer that omits it does not compile; an empty list is still accepted
    /// by the type.
    /// </summary>
    public required List<int> ActorIds { get; set; }

    public Optional<CreditLimitOverrideMode> CreditLimit { get; set; }

    public Optional<CurrencyOverrideMode> Currency { get; set; }

    public Optional<string> DebtorCategorySystemName { get; set; }

    public Optional<DefaultOrganizationalUnitOverride> DefaultOrganizationalUnit { get; set; }

    public Optional<DefaultSalesPriceTypeIdOverrideMode> DefaultSalesPriceType { get; set; }

    /// <summary>
    /// Discount and sales accounts come in pairs with and without VAT, each half a separate member.
    /// </summary>
    public Optional<AccountOverrideMode> DiscountAccount { get; set; }

    public Optional<AccountOverrideMode> DiscountAccountWithoutVat { get; set; }

    public Optional<OverrideMode> IsContactPersonRequired { get; set; }

    public Optional<OverrideMode> IsCustomerReferenceRequired { get; set; }

    public Optional<OverrideMode> IsRequestorRequired { get; set; }

    public required int OrganizationalUnitId { get; set; }

    public Optional<PaymentTermOverrideMode> PaymentTerm { get; set; }

    public Optional<ReminderFeeAccountOverrideMode> ReminderFeeAccount { get; set; }

    public Optional<AccountOverrideMode> SalesAccount { get; set; }

    public Optional<AccountOverrideMode> SalesAccountWithoutVat { get; set; }

    public Optional<AccountOverrideMode> ServiceSalesAccount { get; set; }

    public Optional<AccountOverrideMode> ServiceSalesAccountWithoutVat { get; set; }

    public Optional<OverrideMode> ShouldForceBulkInvoicing { get; set; }

    public Optional<OverrideMode> SupportEan { get; set; }

    public Optional<OverrideMode> SupportEmail { get; set; }

    public Optional<OverrideMode> SupportInvoiceByEmail { get; set; }

    public Optional<OverrideMode> SupportPrint { get; set; }

    public Optional<OverrideMode> SupportPrintInvoice { get; set; }

    public Optional<OverrideMode> SuppressReminders { get; set; }

    public Optional<OverrideMode> UseCostPrices { get; set; }
}
