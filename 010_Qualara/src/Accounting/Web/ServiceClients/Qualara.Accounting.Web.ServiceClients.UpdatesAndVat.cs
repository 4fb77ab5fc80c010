/*
 * Declares plain data contracts for an accounting API. They cover commands that change financial
 * setup, payment options, payment terms, accounts, VAT types, receipts and reminders, and result
 * objects for draft validation, VAT settlement, VAT type checks and settings verification. Apart
 * from one static class of constants, every type is a set of auto-properties with a parameterless
 * constructor, and no type holds any logic. Each command that implements ICommandWithResult<T>
 * also implements IReturnResultContract<T> with the same T, so it is paired with exactly one
 * result type, Unit where nothing is returned. No constructor sets a member marked required, so
 * callers must assign those members in an object initializer.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Changes one financial setup. FinancialSetupId is the only required member; every other
    /// setting is wrapped in Optional, so none of them has to be given when the command is built.
    /// The class implements ICommand but not ICommandWithResult, so unlike most commands here it
    /// declares no result type.
    /// </summary>
    public class UpdateFinancialSetupCommand : Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public UpdateFinancialSetupCommand()
        {
        }
        public Qualara.Core.Contract.Api.Optional<bool> AutomaticallySettleInvoices { get; set; }
        /// <summary>
        /// Account ids typed Optional&lt;int?&gt; can carry a null id inside the wrapper, while the
        /// Optional&lt;int&gt; ones, such as DefaultBankFinancialAccountId, cannot. Switching a
        /// member between int and int? changes which values callers are able to send.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int?> BillwerkSettleAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int?> Co2TaxAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int?> CoalTaxAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int?> CreditorDiscountAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> DefaultAdditionStockAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> DefaultBankFinancialAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> DefaultCashFinancialAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> DefaultCostOfSalesAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> DefaultCustomerAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> DefaultDiscountAccountId { get; set; }
        /// <summary>
        /// Members ending in SystemName or DraftIdentifier are strings rather than numeric ids, so
        /// they name their target by text and get no integer range from the type.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> DefaultIncomingCashPaymentOptionSystemName { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> DefaultOutgoingPaymentOptionContraFinancialAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> DefaultSalesAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> DefaultSalesAccountWithoutVatId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> DefaultSubtractionStockAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> DefaultSupplierAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> DefaultUsedSalesAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> DefaultVoucherFinancialAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int?> ElectricityTaxAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int?> ErrorBalanceAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int?> ErrorProfitAndLossAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int?> FiDepositAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> FinancialPeriodId { get; set; }
        /// <summary>
        /// A plain int rather than Optional, so a value is always present. Because it is required,
        /// an initializer that leaves it out does not compile, even though the constructor runs
        /// without it.
        /// </summary>
        public required int FinancialSetupId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> FirstBalanceAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int?> InterestAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> InterestDraftIdentifier { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> InvoiceAccountingDraftIdentifier { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> MetadataRecordId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int?> NaturalGasAndCityGasTaxAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> NegativeSettlementAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int?> OilAndBottledGasTaxAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> PositiveSettlementAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int?> PosSettlementDepositAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> PurchaseInvoiceAccountingDraftIdentifier { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> PurchaseInvoiceCashDraftIdentifier { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> RefundAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> ReminderDraftIdentifier { get; set; }
        public Qualara.Core.Contract.Api.Optional<int?> ReminderFeeAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> RoundingFinancialAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<bool> SendDraftFlowsToEconomic { get; set; }
        public Qualara.Core.Contract.Api.Optional<bool> SendDraftFlowsToSeldatix { get; set; }
        public Qualara.Core.Contract.Api.Optional<int?> SettleInvoiceAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int?> StockAdjustmentAccountId { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> StockAdjustmentsAccountingDraftIdentifier { get; set; }
        public Qualara.Core.Contract.Api.Optional<int?> WaterTaxAccountId { get; set; }
        /// <summary>
        /// Carries a whole nested change-set object rather than a single scalar, so a group of
        /// related settings travels inside this one Optional member.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Accounting.Web.ServiceClients.AccountingSeldatixSettingsChangeSet> SeldatixConfigurationChangeSet { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> YearlyResultAccountId { get; set; }
    }
    /// <summary>
    /// Patches one ImportAccountingDraft. EntityId selects the record, and ModelUpdates holds
    /// IModelUpdateContract entries typed to that model. Most Update commands below repeat this
    /// EntityId plus ModelUpdates shape and differ only in the model type and in any extra members.
    /// </summary>
    public class UpdateImportAccountingDraftCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.Unit>
    {
        public UpdateImportAccountingDraftCommand()
        {
            // Starts with an empty list, so callers can call Add on it straight away. Assigning
            // ModelUpdates in an initializer replaces this list instead of adding to it.
            this.ModelUpdates = new System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Accounting.Web.ServiceClients.ImportAccountingDraft>>();
        }
        public required int EntityId { get; set; }
        public System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Accounting.Web.ServiceClients.ImportAccountingDraft>> ModelUpdates { get; set; }
    }
    /// <summary>
    /// Has the same patch shape as above but also requires OrganizationalUnitId. The target is
    /// therefore named by an entity id and an organisational unit, and both must be set in the
    /// initializer.
    /// </summary>
    public class UpdateIncomingPaymentOptionCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.Unit>
    {
        public UpdateIncomingPaymentOptionCommand()
        {
            this.ModelUpdates = new System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Accounting.Web.ServiceClients.IncomingPaymentOption>>();
        }
        public required int EntityId { get; set; }
        public System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Accounting.Web.ServiceClients.IncomingPaymentOption>> ModelUpdates { get; set; }
        public required int OrganizationalUnitId { get; set; }
    }
    /// <summary>
    /// Patches integration settings using only EntityId and ModelUpdates; it carries no
    /// organisational unit id.
    /// </summary>
    public class UpdateInventioItIntegrationSettingsCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.Unit>
    {
        public UpdateInventioItIntegrationSettingsCommand()
        {
            this.ModelUpdates = new System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Accounting.Web.ServiceClients.InventioItIntegrationSettings>>();
        }
        public required int EntityId { get; set; }
        public System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Accounting.Web.ServiceClients.InventioItIntegrationSettings>> ModelUpdates { get; set; }
    }
    /// <summary>
    /// Counterpart of UpdateIncomingPaymentOptionCommand for OutgoingPaymentOption, with the same
    /// two required ids and a list that starts empty.
    /// </summary>
    public class UpdateOutgoingPaymentOptionCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.Unit>
    {
        public UpdateOutgoingPaymentOptionCommand()
        {
            this.ModelUpdates = new System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Accounting.Web.ServiceClients.OutgoingPaymentOption>>();
        }
        public required int EntityId { get; set; }
        public System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Accounting.Web.ServiceClients.OutgoingPaymentOption>> ModelUpdates { get; set; }
        public required int OrganizationalUnitId { get; set; }
    }
    /// <summary>
    /// Patches one PaymentTerm with the EntityId plus ModelUpdates shape and is paired with Unit.
    /// </summary>
    public class UpdatePaymentTermCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.Unit>
    {
        public UpdatePaymentTermCommand()
        {
            this.ModelUpdates = new System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Accounting.Web.ServiceClients.PaymentTerm>>();
        }
        public required int EntityId { get; set; }
        public System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Accounting.Web.ServiceClients.PaymentTerm>> ModelUpdates { get; set; }
    }
    /// <summary>
    /// Uses the same patch shape, but it is paired with UpdateReceiptResult instead of Unit, so the
    /// caller receives a result kind it can branch on.
    /// </summary>
    public class UpdateReceiptCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Accounting.Web.ServiceClients.UpdateReceiptResult>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Accounting.Web.ServiceClients.UpdateReceiptResult>
    {
        public UpdateReceiptCommand()
        {
            this.ModelUpdates = new System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Accounting.Web.ServiceClients.Receipt>>();
        }
        public required int EntityId { get; set; }
        public System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Accounting.Web.ServiceClients.Receipt>> ModelUpdates { get; set; }
    }
    /// <summary>
    /// Wraps a single UpdateReceiptResultKind value. A newly constructed instance holds that enum's
    /// default value until Result is set.
    /// </summary>
    public class UpdateReceiptResult
    {
        public UpdateReceiptResult()
        {
        }
        public Qualara.Accounting.Web.ServiceClients.UpdateReceiptResultKind Result { get; set; }
    }
    /// <summary>
    /// Differs from the other patch commands in two ways. ModelUpdates is a required IList that the
    /// constructor does not create, and the class implements no ICommandWithResult, so it declares
    /// no result type.
    /// </summary>
    public class UpdateRecurringAppendixTemplateCommand : Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public UpdateRecurringAppendixTemplateCommand()
        {
        }
        public required int EntityId { get; set; }
        /// <summary>
        /// Because this member is required, every initializer must assign a list. An empty list
        /// satisfies the compiler; the constructor creates none, so no list exists until one is
        /// assigned.
        /// </summary>
        public required System.Collections.Generic.IList<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Accounting.Web.ServiceClients.RecurringAppendixTemplate>> ModelUpdates { get; set; }
    }
    /// <summary>
    /// Changes the reminder setup and has no id member, so this object does not say which setup is
    /// targeted. The email subject and body are optional strings, and each of the three reminder
    /// steps has its own optional update.
    /// </summary>
    public class UpdateReminderSetupCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.Unit>
    {
        public UpdateReminderSetupCommand()
        {
        }
        public Qualara.Core.Contract.Api.Optional<string> EmailBody { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> EmailSubject { get; set; }
        /// <summary>
        /// The steps are three fixed, separately named members rather than a list, so supporting
        /// another step means adding a new property here.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Accounting.Web.ServiceClients.ChangeReminderStepSetupModelUpdate> ReminderStep1Update { get; set; }
        public Qualara.Core.Contract.Api.Optional<Qualara.Accounting.Web.ServiceClients.ChangeReminderStepSetupModelUpdate> ReminderStep2Update { get; set; }
        public Qualara.Core.Contract.Api.Optional<Qualara.Accounting.Web.ServiceClients.ChangeReminderStepSetupModelUpdate> ReminderStep3Update { get; set; }
    }
    /// <summary>
    /// One of three account patch commands, along with the sum-interval and text commands below.
    /// All three pair with UpdateAccountResult and carry an optional AdjustAccountKindIfNeeded flag
    /// next to EntityId and ModelUpdates.
    /// </summary>
    public class UpdateSumFromAccountCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Accounting.Web.ServiceClients.UpdateAccountResult>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Accounting.Web.ServiceClients.UpdateAccountResult>
    {
        public UpdateSumFromAccountCommand()
        {
            this.ModelUpdates = new System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Accounting.Web.ServiceClients.SumFromAccount>>();
        }
        public Qualara.Core.Contract.Api.Optional<bool> AdjustAccountKindIfNeeded { get; set; }
        public required int EntityId { get; set; }
        public System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Accounting.Web.ServiceClients.SumFromAccount>> ModelUpdates { get; set; }
    }
    /// <summary>
    /// Same shape and result type as UpdateSumFromAccountCommand, with ModelUpdates typed to
    /// SumIntervalAccount.
    /// </summary>
    public class UpdateSumIntervalAccountCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Accounting.Web.ServiceClients.UpdateAccountResult>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Accounting.Web.ServiceClients.UpdateAccountResult>
    {
        public UpdateSumIntervalAccountCommand()
        {
            this.ModelUpdates = new System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Accounting.Web.ServiceClients.SumIntervalAccount>>();
        }
        public Qualara.Core.Contract.Api.Optional<bool> AdjustAccountKindIfNeeded { get; set; }
        public required int EntityId { get; set; }
        public System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Accounting.Web.ServiceClients.SumIntervalAccount>> ModelUpdates { get; set; }
    }
    /// <summary>
    /// Same shape and result type as the two sum-account commands, with ModelUpdates typed to
    /// TextAccount.
    /// </summary>
    public class UpdateTextAccountCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Accounting.Web.ServiceClients.UpdateAccountResult>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Accounting.Web.ServiceClients.UpdateAccountResult>
    {
        public UpdateTextAccountCommand()
        {
            this.ModelUpdates = new System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Accounting.Web.ServiceClients.TextAccount>>();
        }
        public Qualara.Core.Contract.Api.Optional<bool> AdjustAccountKindIfNeeded { get; set; }
        public required int EntityId { get; set; }
        public System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Accounting.Web.ServiceClients.TextAccount>> ModelUpdates { get; set; }
    }
    /// <summary>
    /// Patches one VatType and is paired with Unit. The command applies no bounds of its own to the
    /// values in its updates.
    /// </summary>
    public class UpdateVatTypeCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.Unit>
    {
        public UpdateVatTypeCommand()
        {
            this.ModelUpdates = new System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Accounting.Web.ServiceClients.VatType>>();
        }
        public required int EntityId { get; set; }
        public System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Accounting.Web.ServiceClients.VatType>> ModelUpdates { get; set; }
    }
    /// <summary>
    /// Carries only the two required ids and no update data, so the command type alone says what is
    /// done. It is paired with Unit.
    /// </summary>
    public class UseCreditorCategoryFromBaseLevelCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.Unit>
    {
        public UseCreditorCategoryFromBaseLevelCommand()
        {
        }
        public required int EntityId { get; set; }
        public required int OrganizationalUnitId { get; set; }
    }
    /// <summary>
    /// Debtor counterpart of the creditor command above, with the same two required ids and the
    /// same Unit result.
    /// </summary>
    public class UseDebtorCategoryFromBaseLevelCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.Unit>
    {
        public UseDebtorCategoryFromBaseLevelCommand()
        {
        }
        public required int EntityId { get; set; }
        public required int OrganizationalUnitId { get; set; }
    }
    /// <summary>
    /// One finding from appendix validation. ResultCode says what was found, IsWarning marks it as
    /// a warning, and AmountDifference, FinancialAccountNumber, FinancialDate and DraftEntry
    /// describe the amount, account, date and draft entry it concerns.
    /// </summary>
    public class ValidateAppendixByDateResult
    {
        public ValidateAppendixByDateResult()
        {
        }
        public decimal AmountDifference { get; set; }
        public int AppendixId { get; set; }
        public int AppendixNo { get; set; }
        public Qualara.Accounting.Web.ServiceClients.DraftEntryValidationInfo DraftEntry { get; set; }
        /// <summary>
        /// Both of these members are nullable, so a finding need not name an account or a date, and
        /// readers must check HasValue before using them.
        /// </summary>
        public int? FinancialAccountNumber { get; set; }
        public System.DateTimeOffset? FinancialDate { get; set; }
        public bool IsWarning { get; set; }
        public Qualara.Accounting.Web.ServiceClients.ValidateAppendixByDateResultCode ResultCode { get; set; }
    }
    /// <summary>
    /// Groups the findings for one appendix. IsSuccess is stored separately and is not computed
    /// from ByDateResults, so whoever fills the object has to keep the flag and the list
    /// consistent.
    /// </summary>
    public class ValidateAppendixResult
    {
        public ValidateAppendixResult()
        {
            // Starts empty, so an appendix with no findings has an empty list rather than null.
            this.ByDateResults = new System.Collections.Generic.List<Qualara.Accounting.Web.ServiceClients.ValidateAppendixByDateResult>();
        }
        public int AppendixId { get; set; }
        public int AppendixNo { get; set; }
        public System.Collections.Generic.IList<Qualara.Accounting.Web.ServiceClients.ValidateAppendixByDateResult> ByDateResults { get; set; }
        public bool IsSuccess { get; set; }
    }
    /// <summary>
    /// Top-level validation result. AppendixResults is exposed as read-only to consumers and,
    /// unlike the lists in the neighbouring classes, the constructor does not create it, so it is
    /// null until assigned.
    /// </summary>
    public class ValidateDraftEntriesResult
    {
        public ValidateDraftEntriesResult()
        {
        }
        public System.Collections.Generic.IReadOnlyList<Qualara.Accounting.Web.ServiceClients.ValidateAppendixResult> AppendixResults { get; set; }
    }
    /// <summary>
    /// Requests validation of the draft chosen by the required DraftId. AppendixNumbers and
    /// MaxAppendixesToValidate are optional inputs. Like the financial setup command, it declares
    /// no result type through ICommandWithResult.
    /// </summary>
    public class ValidateDraftForBookingCommand : Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public ValidateDraftForBookingCommand()
        {
        }
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<int>> AppendixNumbers { get; set; }
        public required int DraftId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> MaxAppendixesToValidate { get; set; }
    }
    /// <summary>
    /// Holds a single RequisitionId as an int, and this class has no link to
    /// ValidateDraftForBookingCommand.
    /// </summary>
    public class ValidateDraftForBookingResult
    {
        public ValidateDraftForBookingResult()
        {
        }
        public int RequisitionId { get; set; }
    }
    /// <summary>
    /// Pairs a VAT rate with a financial account number. The rate is a decimal, so a value such as
    /// 12.5 is stored exactly, without binary rounding.
    /// </summary>
    public class VatProperties
    {
        public VatProperties()
        {
        }
        public int FinancialAccountNumber { get; set; }
        public decimal VatRate { get; set; }
    }
    /// <summary>
    /// The debugger shows an instance as, for example, "VatSettlement Id=42" by evaluating {Id}.
    /// The compiler does not check this string, so renaming Id without updating it breaks only the
    /// display. VatSettlement is one settlement record covering FromDate to ToDate, with its
    /// figures in Data and its payment details in PaymentData.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("VatSettlement Id={Id}")]
    public class VatSettlement
    {
        public VatSettlement()
        {
        }
        /// <summary>
        /// CreatedInfo and UpdatedInfo use the same ModificationInfo type, so creation and latest
        /// change are recorded in the same form.
        /// </summary>
        public Qualara.Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; }
        public Qualara.Accounting.Web.ServiceClients.VatSettlementData Data { get; set; }
        public string ErrorInfo { get; set; }
        public string ExternalUrl { get; set; }
        /// <summary>
        /// FromDate and ToDate are non-nullable, so every settlement carries a full period. Year
        /// and PeriodKind describe the same period in a coarser form, and nothing here keeps them
        /// in step with the two dates.
        /// </summary>
        public System.DateTimeOffset FromDate { get; set; }
        public int Id { get; set; }
        public int MetadataRecordId { get; set; }
        public int OrganizationalUnitId { get; set; }
        /// <summary>
        /// PaymentData and PaymentDataId sit side by side. The id is nullable, so a settlement can
        /// exist without payment data, and no code here keeps the object and the id consistent with
        /// each other.
        /// </summary>
        public Qualara.Accounting.Web.ServiceClients.VatSettlementPaymentData PaymentData { get; set; }
        public int? PaymentDataId { get; set; }
        public Qualara.Accounting.Web.ServiceClients.SettleVatPeriodKind PeriodKind { get; set; }
        /// <summary>
        /// Nullable, so a settlement may have no recorded send time. TransactionId, ExternalUrl and
        /// ErrorInfo are plain strings that may also be left null.
        /// </summary>
        public System.DateTimeOffset? SentAt { get; set; }
        public Qualara.Accounting.Web.ServiceClients.VatSettlementState State { get; set; }
        public System.DateTimeOffset ToDate { get; set; }
        public string TransactionId { get; set; }
        public Qualara.Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; }
        public int Year { get; set; }
    }
    /// <summary>
    /// A calendar is a list of sections. The list starts empty, so a calendar with no sections is
    /// an empty list rather than null.
    /// </summary>
    public class VatSettlementCalendar
    {
        public VatSettlementCalendar()
        {
            this.Sections = new System.Collections.Generic.List<Qualara.Accounting.Web.ServiceClients.VatSettlementCalendarSection>();
        }
        public System.Collections.Generic.IList<Qualara.Accounting.Web.ServiceClients.VatSettlementCalendarSection> Sections { get; set; }
    }
    /// <summary>
    /// DeadlineDate is always present, while DueDate and PaymentDate are nullable. An entry can
    /// therefore have a deadline but no due or payment date.
    /// </summary>
    public class VatSettlementCalendarEntry
    {
        public VatSettlementCalendarEntry()
        {
        }
        public System.DateTimeOffset DeadlineDate { get; set; }
        public System.DateTimeOffset? DueDate { get; set; }
        public System.DateTimeOffset? PaymentDate { get; set; }
    }
    /// <summary>
    /// Groups calendar entries under one frequency. FrequencyKind and both validity bounds are
    /// nullable, so a section may have no frequency or a range that is open at either end.
    /// </summary>
    public class VatSettlementCalendarSection
    {
        public VatSettlementCalendarSection()
        {
            this.Entries = new System.Collections.Generic.List<Qualara.Accounting.Web.ServiceClients.VatSettlementCalendarEntry>();
        }
        public System.Collections.Generic.IList<Qualara.Accounting.Web.ServiceClients.VatSettlementCalendarEntry> Entries { get; set; }
        public Qualara.Accounting.Web.ServiceClients.VatSettlementCalendarFrequencyKind? FrequencyKind { get; set; }
        public System.DateTimeOffset? FrequencyKindValidFrom { get; set; }
        public System.DateTimeOffset? FrequencyKindValidTo { get; set; }
    }
    /// <summary>
    /// Every amount is an int, so only whole numbers are held, and each field can hold at most
    /// 2,147,483,647. This differs from VatSettlementPaymentData.AmountToPay, which is decimal, so
    /// moving a value such as 1234.50 into one of these fields needs explicit rounding or
    /// truncation.
    /// </summary>
    public class VatSettlementData
    {
        public VatSettlementData()
        {
        }
        public int Co2TaxAccountAmount { get; set; }
        public int CoalTaxAccountAmount { get; set; }
        public int ElectricityTaxAccountAmount { get; set; }
        public int IncomingVatAmount { get; set; }
        public int NaturalGasAndCityGasTaxAccountAmount { get; set; }
        public int OilAndBottledGasTaxAccountAmount { get; set; }
        public int OutgoingVatAmount { get; set; }
        public int ProductPurchasesAbroadAmount { get; set; }
        public int PurchaseProductsAmountEu { get; set; }
        public int PurchaseServiceAmountEu { get; set; }
        public int SalesOtherAmountWithoutVat { get; set; }
        public int SalesOtherNotRegisteredAmount { get; set; }
        public int SalesProductsAmountEuWithoutVat { get; set; }
        public int SalesServiceAmountEuWithoutVat { get; set; }
        public int ServiceAbroadAmount { get; set; }
        /// <summary>
        /// Stored as a separate field and not derived from the other amounts in this class, so it
        /// can disagree with them unless whoever fills the object keeps them in step.
        /// </summary>
        public int TotalTaxReturnAmount { get; set; }
        public int WaterTaxAccountAmount { get; set; }
    }
    /// <summary>
    /// Bundles settlement figures with their period details and an organisational unit id. Data and
    /// Details are not created by the constructor and stay null until assigned.
    /// </summary>
    public class VatSettlementDataWithDetails
    {
        public VatSettlementDataWithDetails()
        {
        }
        public Qualara.Accounting.Web.ServiceClients.VatSettlementData Data { get; set; }
        public Qualara.Accounting.Web.ServiceClients.VatSettlementDetails Details { get; set; }
        public int OrganizationalUnitId { get; set; }
    }
    public class VatSettlementDetails
    {
        public VatSettlementDetails()
        {
        }
        public Qualara.Accounting.Web.ServiceClients.SettleVatPeriodKind PeriodKind { get; set; }
        public int Year { get; set; }
    }
    /// <summary>
    /// Entries holds one page of settlements and starts empty. OverallEntryCount is nullable, so a
    /// page may arrive without a total. When the total is present, 45 entries at 20 per page give 3
    /// pages (45 divided by 20, rounded up).
    /// </summary>
    public class VatSettlementPagedResult : Qualara.Core.Contract.Api.Response.Result.IPageResult<Qualara.Accounting.Web.ServiceClients.VatSettlement>
    {
        public VatSettlementPagedResult()
        {
            this.Entries = new System.Collections.Generic.List<Qualara.Accounting.Web.ServiceClients.VatSettlement>();
        }
        public System.Collections.Generic.IList<Qualara.Accounting.Web.ServiceClients.VatSettlement> Entries { get; set; }
        public int? OverallEntryCount { get; set; }
    }
    /// <summary>
    /// Gives the same debugger display format as VatSettlement, keyed on this object's own Id.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("VatSettlementPaymentData Id={Id}")]
    public class VatSettlementPaymentData
    {
        public VatSettlementPaymentData()
        {
        }
        /// <summary>
        /// A decimal, unlike the int amounts in VatSettlementData, so fractional amounts survive
        /// here.
        /// </summary>
        public decimal AmountToPay { get; set; }
        public System.DateTimeOffset DeadlineDate { get; set; }
        public Qualara.Accounting.Web.ServiceClients.FikNumber FikNumber { get; set; }
        public int Id { get; set; }
        public int ReceiptMediaItemId { get; set; }
        /// <summary>
        /// Points back to the settlement, while VatSettlement.PaymentData points forward to this
        /// object. The two can therefore form a cycle, and any code that walks the object graph
        /// recursively must stop at the back-reference.
        /// </summary>
        public Qualara.Accounting.Web.ServiceClients.VatSettlement Settlement { get; set; }
    }
    /// <summary>
    /// Names one sort key and its direction. Both members are required, so a sort info cannot be
    /// built with only one of them.
    /// </summary>
    public class VatSettlementSortInfo
    {
        public VatSettlementSortInfo()
        {
        }
        public required Qualara.Accounting.Web.ServiceClients.VatSettlementSortProperty Property { get; set; }
        public required Qualara.Core.Contract.Api.SortDirection SortDirection { get; set; }
    }
    /// <summary>
    /// The debugger shows an instance as "VatType Id=" followed by the id. Account, StandardVatType
    /// and UsedVatAccount each have a matching nullable id member, and nothing here keeps each
    /// object and its id in agreement.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("VatType Id={Id}")]
    public class VatType
    {
        public VatType()
        {
        }
        public Qualara.Accounting.Web.ServiceClients.FinancialAccount Account { get; set; }
        public int? AccountId { get; set; }
        public string Code { get; set; }
        public decimal? DeductionRate { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// These two accounts have no matching id member, unlike Account and UsedVatAccount, so
        /// they can only be given as full objects.
        /// </summary>
        public Qualara.Accounting.Web.ServiceClients.FinancialAccount EuIncomingVatAccount { get; set; }
        public Qualara.Accounting.Web.ServiceClients.FinancialAccount EuReverseVatAccount { get; set; }
        public decimal? EuVatRate { get; set; }
        public int Id { get; set; }
        public int MetadataRecordId { get; set; }
        /// <summary>
        /// Rate, DeductionRate, EuVatRate and UsedVatRate are all nullable decimals, so any of them
        /// may be absent independently of the others.
        /// </summary>
        public decimal? Rate { get; set; }
        public Qualara.Accounting.Web.ServiceClients.StandardVatType StandardVatType { get; set; }
        public int? StandardVatTypeId { get; set; }
        public Qualara.Accounting.Web.ServiceClients.StandardVatTypeSyncInfo StandardVatTypeSyncInfo { get; set; }
        public Qualara.Accounting.Web.ServiceClients.FinancialAccount UsedVatAccount { get; set; }
        public int? UsedVatAccountId { get; set; }
        public decimal? UsedVatRate { get; set; }
    }
    /// <summary>
    /// IsVatTypeUsed is stored separately from InvolvedAccounts, so the flag can be true while the
    /// list, which starts empty, is still empty.
    /// </summary>
    public class VatTypeUsage
    {
        public VatTypeUsage()
        {
            this.InvolvedAccounts = new System.Collections.Generic.List<Qualara.Accounting.Web.ServiceClients.FinancialAccount>();
        }
        public System.Collections.Generic.IList<Qualara.Accounting.Web.ServiceClients.FinancialAccount> InvolvedAccounts { get; set; }
        public bool IsVatTypeUsed { get; set; }
    }
    /// <summary>
    /// Sorts validation problems into three lists by organisational unit, together with an overall
    /// ResultKind. Every list starts empty, so a result with no problems has three empty lists
    /// rather than nulls.
    /// </summary>
    public class VatTypeValidationResult
    {
        public VatTypeValidationResult()
        {
            this.OrganizationalUnitsWithErrorAccounts = new System.Collections.Generic.List<Qualara.Accounting.Web.ServiceClients.OrganizationalUnitToInvalidAccounts>();
            this.OrganizationalUnitsWithMissingAccounts = new System.Collections.Generic.List<Qualara.Accounting.Web.ServiceClients.OrganizationalUnitToInvalidAccounts>();
            // Unlike the two lists above, this list holds OrganizationalUnitToInvalidAccountIds,
            // so it reports account ids rather than the accounts themselves.
            this.OrganizationalUnitsWithWrongMetadataAccounts = new System.Collections.Generic.List<Qualara.Accounting.Web.ServiceClients.OrganizationalUnitToInvalidAccountIds>();
        }
        public System.Collections.Generic.IList<Qualara.Accounting.Web.ServiceClients.OrganizationalUnitToInvalidAccounts> OrganizationalUnitsWithErrorAccounts { get; set; }
        public System.Collections.Generic.IList<Qualara.Accounting.Web.ServiceClients.OrganizationalUnitToInvalidAccounts> OrganizationalUnitsWithMissingAccounts { get; set; }
        public System.Collections.Generic.IList<Qualara.Accounting.Web.ServiceClients.OrganizationalUnitToInvalidAccountIds> OrganizationalUnitsWithWrongMetadataAccounts { get; set; }
        public Qualara.Accounting.Web.ServiceClients.VatTypeValidationResultKind ResultKind { get; set; }
    }
    /// <summary>
    /// Holds compile-time bounds and a pattern for VAT type values. Being const, they are copied
    /// into the callers' assemblies when those are built, so a changed value only takes effect once
    /// each caller is rebuilt.
    /// </summary>
    public static class VatTypeConstants
    {
        /// <summary>
        /// The pattern is anchored at both ends and allows spaces, dots, underscores, hyphens,
        /// percent signs, ASCII letters, digits and the listed accented letters. For example, "25%
        /// EU" matches, "A/B" fails at the slash, and zero characters match as well because of the
        /// star.
        /// </summary>
        public const string CodePattern = @"^[ ._\-%a-zA-Z0-9ÆØÅæøåäöåÄÖÅÜüÄäß]*$";
        public const decimal DeductionRateMaxValue = 100m;
        /// <summary>
        /// The lowest deduction rate is 0.01 while RateMinValue is 0, so a rate of zero falls
        /// inside its range but a deduction rate of zero does not.
        /// </summary>
        public const decimal DeductionRateMinValue = 0.01m;
        /// <summary>
        /// Sits on the same scale as the rate bounds, within 0 to 99.99.
        /// </summary>
        public const decimal DefaultVatRate = 25m;
        /// <summary>
        /// The rate tops out at 99.99 while the deduction rate reaches 100, so the two ranges
        /// differ at both ends.
        /// </summary>
        public const decimal RateMaxValue = 99.99m;
        public const decimal RateMinValue = 0m;
    }
    /// <summary>
    /// Checks a complete settings object given in the required Settings member and is paired with a
    /// verification result, not with Unit.
    /// </summary>
    public class VerifyAccountingSeldatixSettingsCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Accounting.Web.ServiceClients.SeldatixSettingsVerificationResult>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Accounting.Web.ServiceClients.SeldatixSettingsVerificationResult>
    {
        public VerifyAccountingSeldatixSettingsCommand()
        {
        }
        public required Qualara.Accounting.Web.ServiceClients.AccountingSeldatixSettings Settings { get; set; }
    }
    /// <summary>
    /// One verification finding, made up of a code and a free-text message that may be null.
    /// </summary>
    public class SeldatixSettingsVerificationItem
    {
        public SeldatixSettingsVerificationItem()
        {
        }
        public Qualara.Accounting.Web.ServiceClients.SeldatixSettingsVerificationCode Code { get; set; }
        public string Message { get; set; }
    }
    /// <summary>
    /// HasErrors and HasWarnings are stored separately, not computed from Items, so they can
    /// disagree with the list. The constructor does not create Items, so it is null until assigned.
    /// </summary>
    public class SeldatixSettingsVerificationResult
    {
        public SeldatixSettingsVerificationResult()
        {
        }
        public bool HasErrors { get; set; }
        public bool HasWarnings { get; set; }
        public System.Collections.Generic.IReadOnlyList<Qualara.Accounting.Web.ServiceClients.SeldatixSettingsVerificationItem> Items { get; set; }
    }
}
