/*
 * Holds the loaded account objects for a FinancialSetup. Each account id property in
 * FinancialSetup has a property here with the same name minus the Id suffix, so the two types must
 * change together when an account is added or removed. The class carries no ids of its own, so
 * which setup it belongs to comes only from its pairing in FinancialSetupEditModel. Properties for
 * nullable setup ids can be null when that account is not configured.
 */
using Qualara.Accounting.Web.ServiceClients;

namespace Qualara.Accounting.Web.ServiceClients;

public class FinancialSetupAccountDescriptors
{
    public FinancialAccount BillwerkSettleAccount { get; set; }
    public FinancialAccount Co2TaxAccount { get; set; }
    public FinancialAccount CoalTaxAccount { get; set; }
    public FinancialAccount CreditorDiscountAccount { get; set; }
    public FinancialAccount DefaultAdditionStockAccount { get; set; }
    public FinancialAccount DefaultBankFinancialAccount { get; set; }
    public FinancialAccount DefaultCashFinancialAccount { get; set; }
    public FinancialAccount DefaultCostOfSalesAccount { get; set; }
    public FinancialAccount DefaultCustomerAccount { get; set; }
    public FinancialAccount DefaultDiscountAccount { get; set; }
    public FinancialAccount DefaultOutgoingPaymentOptionContraFinancialAccount { get; set; }
    public FinancialAccount DefaultSalesAccount { get; set; }
    public FinancialAccount DefaultSalesAccountWithoutVat { get; set; }
    public FinancialAccount DefaultSubtractionStockAccount { get; set; }
    public FinancialAccount DefaultSupplierAccount { get; set; }
    public FinancialAccount DefaultUsedSalesAccount { get; set; }
    public FinancialAccount DefaultVoucherFinancialAccount { get; set; }
    public FinancialAccount ElectricityTaxAccount { get; set; }
    public FinancialAccount ErrorBalanceAccount { get; set; }
    public FinancialAccount ErrorProfitAndLossAccount { get; set; }
    public FinancialAccount FiDepositAccount { get; set; }
    /// <summary>
    /// Typed as IAccount, unlike the others, matching FirstBalanceAccountId, which is the only
    /// setup account without a number.
    /// </summary>
    public IAccount FirstBalanceAccount { get; set; }
    public FinancialAccount InterestAccount { get; set; }
    public FinancialAccount NaturalGasAndCityGasTaxAccount { get; set; }
    public FinancialAccount NegativeSettlementAccount { get; set; }
    public FinancialAccount OilAndBottledGasTaxAccount { get; set; }
    public FinancialAccount PositiveSettlementAccount { get; set; }
    public FinancialAccount PosSettlementDepositAccount { get; set; }
    public FinancialAccount RefundAccount { get; set; }
    public FinancialAccount ReminderFeeAccount { get; set; }
    /// <summary>
    /// The name keeps the "FinancialAccount" suffix, mirroring RoundingFinancialAccountId in the
    /// setup.
    /// </summary>
    public FinancialAccount RoundingFinancialAccount { get; set; }
    public FinancialAccount SettleInvoiceAccount { get; set; }
    public FinancialAccount StockAdjustmentAccount { get; set; }
    public FinancialAccount WaterTaxAccount { get; set; }
    public FinancialAccount YearlyResultAccount { get; set; }
}
