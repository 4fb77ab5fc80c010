/*
 * Holds the bookkeeping configuration tied to one accounting metadata record: default and
 * special-purpose accounts, draft identifiers, and invoice and Seldatix switches. Most accounts
 * appear as an Id/Number pair, and the class does nothing to keep the two halves of a pair in
 * agreement, so an edit that changes one side must update the other. Non-nullable pairs default to
 * 0 when not set, while nullable pairs use null to mean no account configured.
 * FinancialSetupAccountDescriptors carries the loaded account objects for the same ids, and
 * FinancialSetupEditModel puts the two side by side for editing.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("FinancialSetup Id={Id}")]
public class FinancialSetup
{
    /// <summary>
    /// Two flags sit at the top of the class; the other flag, SendDraftFlowsToSeldatix, is further
    /// down.
    /// </summary>
    public bool AutomaticallySettleInvoices { get; set; }
    public int? BillwerkSettleAccountId { get; set; }
    public int? BillwerkSettleAccountNumber { get; set; }
    /// <summary>
    /// The energy and utility tax accounts (CO2, coal, electricity, natural gas, oil, water) are
    /// all nullable pairs, so any of them can be left unset.
    /// </summary>
    public int? Co2TaxAccountId { get; set; }
    public int? Co2TaxAccountNumber { get; set; }
    public int? CoalTaxAccountId { get; set; }
    public int? CoalTaxAccountNumber { get; set; }
    public int? CreditorDiscountAccountId { get; set; }
    public int? CreditorDiscountAccountNumber { get; set; }
    /// <summary>
    /// The Default* accounts are non-nullable ints except the outgoing payment contra account. When
    /// a serializer finds no value for one of them, it gets 0, not null.
    /// </summary>
    public int DefaultAdditionStockAccountId { get; set; }
    public int DefaultAdditionStockAccountNumber { get; set; }
    public int DefaultBankFinancialAccountId { get; set; }
    public int DefaultBankFinancialAccountNumber { get; set; }
    public int DefaultCashFinancialAccountId { get; set; }
    public int DefaultCashFinancialAccountNumber { get; set; }
    public int DefaultCostOfSalesAccountId { get; set; }
    public int DefaultCostOfSalesAccountNumber { get; set; }
    public int DefaultCustomerAccountId { get; set; }
    public int DefaultCustomerAccountNumber { get; set; }
    public int DefaultDiscountAccountId { get; set; }
    public int DefaultDiscountAccountNumber { get; set; }
    /// <summary>
    /// This default is a payment option system name as a string, not an account id, and it is
    /// declared non-nullable.
    /// </summary>
    public string DefaultIncomingCashPaymentOptionSystemName { get; set; }
    /// <summary>
    /// The only nullable Default* pair, so the outgoing payment contra account can be left
    /// unconfigured.
    /// </summary>
    public int? DefaultOutgoingPaymentOptionContraFinancialAccountId { get; set; }
    public int? DefaultOutgoingPaymentOptionContraFinancialAccountNumber { get; set; }
    public int DefaultSalesAccountId { get; set; }
    public int DefaultSalesAccountNumber { get; set; }
    public int DefaultSalesAccountWithoutVatId { get; set; }
    public int DefaultSalesAccountWithoutVatNumber { get; set; }
    public int DefaultSubtractionStockAccountId { get; set; }
    public int DefaultSubtractionStockAccountNumber { get; set; }
    public int DefaultSupplierAccountId { get; set; }
    public int DefaultSupplierAccountNumber { get; set; }
    public int DefaultUsedSalesAccountId { get; set; }
    public int DefaultUsedSalesAccountNumber { get; set; }
    public int DefaultVoucherFinancialAccountId { get; set; }
    public int DefaultVoucherFinancialAccountNumber { get; set; }
    public int? ElectricityTaxAccountId { get; set; }
    public int? ElectricityTaxAccountNumber { get; set; }
    /// <summary>
    /// Both error accounts are optional and are kept apart: one for the balance sheet and one for
    /// profit and loss.
    /// </summary>
    public int? ErrorBalanceAccountId { get; set; }
    public int? ErrorBalanceAccountNumber { get; set; }
    public int? ErrorProfitAndLossAccountId { get; set; }
    public int? ErrorProfitAndLossAccountNumber { get; set; }
    public int? FiDepositAccountId { get; set; }
    public int? FiDepositAccountNumber { get; set; }
    /// <summary>
    /// The only account here with no matching Number property, and its descriptor is typed as
    /// IAccount rather than FinancialAccount.
    /// </summary>
    public int FirstBalanceAccountId { get; set; }
    public int Id { get; set; }
    public int? InterestAccountId { get; set; }
    public int? InterestAccountNumber { get; set; }
    /// <summary>
    /// The *DraftIdentifier strings are all nullable, so each of those draft kinds can be left
    /// without an identifier.
    /// </summary>
    public string? InterestDraftIdentifier { get; set; }
    public string? InvoiceAccountingDraftIdentifier { get; set; }
    /// <summary>
    /// The loaded record sits next to MetadataRecordId; either may be present without the other.
    /// </summary>
    public AccountingMetadataRecord MetadataRecord { get; set; }
    public int MetadataRecordId { get; set; }
    public int? NaturalGasAndCityGasTaxAccountId { get; set; }
    public int? NaturalGasAndCityGasTaxAccountNumber { get; set; }
    public int NegativeSettlementAccountId { get; set; }
    public int NegativeSettlementAccountNumber { get; set; }
    public int? OilAndBottledGasTaxAccountId { get; set; }
    public int? OilAndBottledGasTaxAccountNumber { get; set; }
    public int PositiveSettlementAccountId { get; set; }
    public int PositiveSettlementAccountNumber { get; set; }
    public int? PosSettlementDepositAccountId { get; set; }
    public int? PosSettlementDepositAccountNumber { get; set; }
    public string? PurchaseInvoiceAccountingDraftIdentifier { get; set; }
    public string? PurchaseInvoiceCashDraftIdentifier { get; set; }
    public int RefundAccountId { get; set; }
    public int RefundAccountNumber { get; set; }
    public string? ReminderDraftIdentifier { get; set; }
    public int? ReminderFeeAccountId { get; set; }
    public int? ReminderFeeAccountNumber { get; set; }
    public int RoundingFinancialAccountId { get; set; }
    public int RoundingFinancialAccountNumber { get; set; }
    /// <summary>
    /// Works together with SeldatixSettings below; the two settings live in separate members.
    /// </summary>
    public bool SendDraftFlowsToSeldatix { get; set; }
    public int? SettleInvoiceAccountId { get; set; }
    public int? SettleInvoiceAccountNumber { get; set; }
    public int? StockAdjustmentAccountId { get; set; }
    public int? StockAdjustmentAccountNumber { get; set; }
    public string? StockAdjustmentsAccountingDraftIdentifier { get; set; }
    public int? WaterTaxAccountId { get; set; }
    public int? WaterTaxAccountNumber { get; set; }
    public AccountingSeldatixSettings SeldatixSettings { get; set; }
    /// <summary>
    /// A nullable pair, so a setup can exist without a yearly result account.
    /// </summary>
    public int? YearlyResultAccountId { get; set; }
    public int? YearlyResultAccountNumber { get; set; }
}
