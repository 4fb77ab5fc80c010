/*
 * Declares the contract types that the web client exchanges with the accounting service. Model
 * updates are tied to the entity they change through IModelUpdateContract<T>. Commands implement
 * ICommand, or ICommandWithResult<T> to name the class they get back. Requests implement IRequest,
 * and the rest are plain result classes. The members declared here are properties only, filled
 * through object initializers: the compiler rejects any initializer that leaves out a property
 * marked required, while Optional-wrapped properties may be left out. Every class is partial, so
 * other declarations can add to these types.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
	#region ChangeFinancialAccountModelUpdate
	public partial class ChangeFinancialAccountModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<FinancialAccount>
	{
		/// <summary>
		/// No property of this update is marked required, so an initializer may set any subset of
		/// them. Where the inner type is nullable, as with int? here, null is a value the caller
		/// can put inside the Optional. Where the inner type is a non-nullable value type, such as
		/// bool or an enum without ?, a set value always holds a real value.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<int?> AllocationAccountId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<FinancialAccountBookingMode> BookingMode { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int?> ClosingAccountId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> Code { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int?> CreateImportEntriesInOrganizationalUnitId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> Description { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> DisplayName { get; set; }
		/// <summary>
		/// The ids are typed as IReadOnlyList&lt;int&gt;, so code holding this update cannot add or
		/// remove ids through this property's type. Nothing here prevents duplicates.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<global::System.Collections.Generic.IReadOnlyList<int>> FilterImportEntriesMatchesByOrganizationalUnitIds { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> Guidance { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> IsActorRequired { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> IsEnabled { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> IsEnabledForManualEntries { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<PaymentEntriesGenerationMode> PaymentEntriesGenerationMode { get; set; }
		/// <summary>
		/// Unlike BookingMode, this enum is nullable inside its Optional, so null is a value the
		/// caller can send for PurposeKind.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<FinancialAccountPurposeKind?> PurposeKind { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> ShowMovementsInDrafts { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int?> StandardAccountId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> SuppressVatIfContraAccount { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> UsePageBreak { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int?> VatTypeId { get; set; }
	}
	#endregion
	#region ChangeFinancialEntryVatTypeCommand
	public partial class ChangeFinancialEntryVatTypeCommand : global::Qualara.Core.Contract.Api.Batching.ICommandWithResult<ChangeFinancialEntryVatTypeResult>
	{
		/// <summary>
		/// Both ids are marked required and are not wrapped in Optional, so an initializer that
		/// leaves out either one does not compile.
		/// ICommandWithResult&lt;ChangeFinancialEntryVatTypeResult&gt; is what binds this command
		/// to its result class.
		/// </summary>
		public required int FinancialEntryId { get; set; }
		public required int VatTypeId { get; set; }
	}
	#endregion
	#region ChangeFinancialEntryVatTypeResult
	public partial class ChangeFinancialEntryVatTypeResult
	{
		/// <summary>
		/// This class sets nothing itself, so IsSuccess and ResultCode are independent properties.
		/// A reader should look at both rather than derive one from the other.
		/// </summary>
		public bool IsSuccess { get; set; }
		public ChangeFinancialEntryVatTypeResultCode ResultCode { get; set; }
	}
	#endregion
	#region ChangeImportAccountingDraftModelUpdate
	public partial class ChangeImportAccountingDraftModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ImportAccountingDraft>
	{
		/// <summary>
		/// AccountNumber is an Optional&lt;int?&gt;, so a null account number can be sent as a
		/// value. DefaultAccountingDraftId and DefaultThresholdInDays follow the same pattern.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<int?> AccountNumber { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> AmountColumnName { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int?> DefaultAccountingDraftId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int?> DefaultThresholdInDays { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> Description { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> DescriptionColumnName { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> DisplayName { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> FinancialDateColumnName { get; set; }
		/// <summary>
		/// The nullable DateTimeOffset lets null be sent as well as a date. When a date is set, its
		/// UTC offset travels with it.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<global::System.DateTimeOffset?> IgnoreEntriesBeforeDate { get; set; }
		/// <summary>
		/// Mode and ShouldShowMatchedByDefault have non-nullable inner types, so a set value always
		/// carries a real enum member or bool.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<ImportAccountingDraftMode> Mode { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> ShouldShowMatchedByDefault { get; set; }
	}
	#endregion
	#region ChangeIncomingPaymentOptionModelUpdate
	public partial class ChangeIncomingPaymentOptionModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<IncomingPaymentOption>
	{
		/// <summary>
		/// Both settlement account ids are nullable inside their Optionals. FinancialAccountId and
		/// ForeignCurrencyId below use Optional&lt;int&gt;, so once set they always carry a number
		/// and cannot carry null.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<int?> CustomNegativeSettlementAccountId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int?> CustomPositiveSettlementAccountId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> DisplayName { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int> FinancialAccountId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int> ForeignCurrencyId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> IsAccessFromMenuAvailable { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> IsNegativeValueAllowed { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> IsOpenCashDrawerNeeded { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> IsPayMoreExactAmountAllowed { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> IsQuickAccessAvailable { get; set; }
		/// <summary>
		/// Shortcut, IsQuickAccessAvailable, IsAccessFromMenuAvailable, IsPayMoreExactAmountAllowed
		/// and the two settlement account ids appear on this incoming update but not on
		/// ChangeOutgoingPaymentOptionModelUpdate.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<string> Shortcut { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> ShouldBeCountedAtSettlement { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> SystemName { get; set; }
	}
	#endregion
	#region ChangeIncomingPaymentOptionsOrderCommand
	public partial class ChangeIncomingPaymentOptionsOrderCommand : global::Qualara.Core.Contract.Api.Commands.ICommand
	{
		/// <summary>
		/// All three values are required. The item is moved by a direction taken from
		/// InheritanceListItemOrderChangeDirection, not by a target position.
		/// ChangeOrderIncomingPaymentOptionModelUpdate carries an absolute Order instead.
		/// </summary>
		public required int ItemId { get; set; }
		public required global::Qualara.Core.Contract.Api.OrganizationalUnits.InheritanceListItemOrderChangeDirection OrderChangeDirection { get; set; }
		public required int OrganizationalUnitId { get; set; }
	}
	#endregion
	#region ChangeInventioItIntegrationSettingsModelUpdate
	public partial class ChangeInventioItIntegrationSettingsModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<InventioItIntegrationSettings>
	{
		/// <summary>
		/// Both settings are optional strings, so either can be changed without the other.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<string> AppendixNumberPrefix { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> SmartAlias { get; set; }
	}
	#endregion
	#region ChangeInventioItOuToDimensionCodeAssociationModelUpdate
	public partial class ChangeInventioItOuToDimensionCodeAssociationModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<InventioItIntegrationSettings>
	{
		/// <summary>
		/// This update is typed against InventioItIntegrationSettings as a whole. The required
		/// AssociationId is the only property not wrapped in Optional, and it identifies the
		/// association that DimensionCode is sent for.
		/// </summary>
		public required int AssociationId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> DimensionCode { get; set; }
	}
	#endregion
	#region ChangeInventioItSmartApiMethodModelUpdate
	public partial class ChangeInventioItSmartApiMethodModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<InventioItIntegrationSettings>
	{
		public global::Qualara.Core.Contract.Api.Optional<string> ReferenceName { get; set; }
		/// <summary>
		/// SmartApiMethodId follows the same pattern as AssociationId in the dimension-code update.
		/// It is required, and ReferenceName and Token are optional values sent for that method.
		/// </summary>
		public required int SmartApiMethodId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> Token { get; set; }
	}
	#endregion
	#region ChangeOrderIncomingPaymentOptionModelUpdate
	public partial class ChangeOrderIncomingPaymentOptionModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<IncomingPaymentOption>
	{
		/// <summary>
		/// The required Order is an absolute integer and the class declares nothing else. Moving an
		/// item one step by direction goes through ChangeIncomingPaymentOptionsOrderCommand
		/// instead.
		/// </summary>
		public required int Order { get; set; }
	}
	#endregion
	#region ChangeOrderOutgoingPaymentOptionModelUpdate
	public partial class ChangeOrderOutgoingPaymentOptionModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<OutgoingPaymentOption>
	{
		/// <summary>
		/// This is the outgoing counterpart of ChangeOrderIncomingPaymentOptionModelUpdate: a
		/// single required absolute Order, typed against OutgoingPaymentOption.
		/// </summary>
		public required int Order { get; set; }
	}
	#endregion
	#region ChangeOutgoingPaymentOptionModelUpdate
	public partial class ChangeOutgoingPaymentOptionModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<OutgoingPaymentOption>
	{
		/// <summary>
		/// Every id here, ContraFinancialAccountId included, is an Optional&lt;int&gt; without an
		/// inner nullable, so a set id always carries a number. Unlike the incoming update, there
		/// are no nullable settlement account ids.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<int> ContraFinancialAccountId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> DisplayName { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int> FinancialAccountId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int> ForeignCurrencyId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> IsNegativeValueAllowed { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> IsOpenCashDrawerNeeded { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> ShouldBeCountedAtSettlement { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> SystemName { get; set; }
	}
	#endregion
	#region ChangeOutgoingPaymentOptionsOrderCommand
	public partial class ChangeOutgoingPaymentOptionsOrderCommand : global::Qualara.Core.Contract.Api.Commands.ICommand
	{
		/// <summary>
		/// This has the same shape as ChangeIncomingPaymentOptionsOrderCommand: three required
		/// values, with the move expressed as a direction within the given organizational unit.
		/// </summary>
		public required int ItemId { get; set; }
		public required global::Qualara.Core.Contract.Api.OrganizationalUnits.InheritanceListItemOrderChangeDirection OrderChangeDirection { get; set; }
		public required int OrganizationalUnitId { get; set; }
	}
	#endregion
	#region ChangePaymentOptionModelUpdateBase
	public partial class ChangePaymentOptionModelUpdateBase
	{
		/// <summary>
		/// These six properties are declared with the same names and types on both
		/// ChangeIncomingPaymentOptionModelUpdate and ChangeOutgoingPaymentOptionModelUpdate. In
		/// this declaration, this class implements no interface.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<string> DisplayName { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int> FinancialAccountId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int> ForeignCurrencyId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> IsOpenCashDrawerNeeded { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> ShouldBeCountedAtSettlement { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> SystemName { get; set; }
	}
	#endregion
	#region ChangePaymentTermModelUpdate
	public partial class ChangePaymentTermModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<PaymentTerm>
	{
		/// <summary>
		/// CashDiscountDays and CashDiscountPercent are nullable inside their Optionals, while
		/// PaymentDueDays and IsRunningMonth are not. A set due-day count therefore always holds an
		/// int.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<int?> CashDiscountDays { get; set; }
		/// <summary>
		/// The percentage is a decimal, so a value such as 2.5 is held exactly in base ten rather
		/// than as a binary approximation.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<decimal?> CashDiscountPercent { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> DisplayName { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> IsRunningMonth { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int> PaymentDueDays { get; set; }
	}
	#endregion
	#region ChangeReceiptModelUpdate
	public partial class ChangeReceiptModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Receipt>
	{
		/// <summary>
		/// Amount is a non-nullable decimal, so setting it always sends a concrete amount.
		/// FinancialDate is a DateTimeOffset, which keeps the UTC offset with the date.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<decimal> Amount { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> Description { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int> DraftId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int> FinancialAccountId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<global::System.DateTimeOffset> FinancialDate { get; set; }
	}
	#endregion
	#region ChangeRecurringAppendixTemplateLineModelUpdate
	public partial class ChangeRecurringAppendixTemplateLineModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<RecurringAppendixTemplate>
	{
		/// <summary>
		/// This line update is typed against RecurringAppendixTemplate, not a line type. The
		/// required LineId below identifies which line of the template the optional values are sent
		/// for.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<int?> AccountId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int?> ActorId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<AccountingAllocationKind?> AllocationKind { get; set; }
		/// <summary>
		/// Amount and EntryKind have non-nullable inner types, while the account, actor, contra
		/// account, allocation kind, due-date offset and VAT type ids accept null.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<decimal> Amount { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int?> ContraAccountId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> Description { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int?> DueDateOffsetDays { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<EntryKind> EntryKind { get; set; }
		public required int LineId { get; set; }
		/// <summary>
		/// OrganizationalUnitId is an Optional&lt;int&gt;, so unlike the nullable ids above, a set
		/// value always names a unit.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int?> VatTypeId { get; set; }
	}
	#endregion
	#region ChangeRecurringAppendixTemplateModelUpdate
	public partial class ChangeRecurringAppendixTemplateModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<RecurringAppendixTemplate>
	{
		/// <summary>
		/// DayOfMonth is nullable while DayOfMonthKind is not. A set DayOfMonthKind always holds an
		/// enum member, even when DayOfMonth is sent as null.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<int?> DayOfMonth { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<RecurringAppendixDayOfMonthKind> DayOfMonthKind { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> Description { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> DisplayName { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int> DraftId { get; set; }
		/// <summary>
		/// ExpiryDate accepts null, but StartDate below is a non-nullable DateTimeOffset.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<global::System.DateTimeOffset?> ExpiryDate { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> IsPaused { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> IsRunAutomatically { get; set; }
		/// <summary>
		/// LeadDays is a plain int inside Optional. This class places no range on it.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<int> LeadDays { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<RecurringAppendixPeriodKind> PeriodKind { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<global::System.DateTimeOffset> StartDate { get; set; }
	}
	#endregion
	#region ChangeReminderStepSetupModelUpdate
	public partial class ChangeReminderStepSetupModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ReminderStepSetup>
	{
		/// <summary>
		/// ReminderDays and ReminderFeeAmount are nullable, so null can be sent for either. The fee
		/// amount is a decimal.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<int?> ReminderDays { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<decimal?> ReminderFeeAmount { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> ReminderFeeText { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> ReminderText { get; set; }
	}
	#endregion
	#region ChangeSumFromAccountModelUpdate
	public partial class ChangeSumFromAccountModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<SumFromAccount>
	{
		/// <summary>
		/// AccountFromNumber is an Optional&lt;int&gt;, so when set it always carries a number.
		/// StandardAccountId stays nullable.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<int> AccountFromNumber { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> Description { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> DisplayName { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> Guidance { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int?> StandardAccountId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> UsePageBreak { get; set; }
	}
	#endregion
	#region ChangeSumIntervalAccountModelUpdate
	public partial class ChangeSumIntervalAccountModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<SumIntervalAccount>
	{
		/// <summary>
		/// Both bounds are independent Optional&lt;int&gt; properties. Either may be set alone, and
		/// this class does not compare AccountFromNumber with AccountToNumber.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<int> AccountFromNumber { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int> AccountToNumber { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> Description { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> DisplayName { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> Guidance { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int?> StandardAccountId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> UsePageBreak { get; set; }
	}
	#endregion
	#region ChangeTextAccountModelUpdate
	public partial class ChangeTextAccountModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<TextAccount>
	{
		/// <summary>
		/// Description, DisplayName, Guidance, StandardAccountId and UsePageBreak recur with the
		/// same types on the financial-account, sum-from and sum-interval updates. This
		/// text-account update declares only these five.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<string> Description { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> DisplayName { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> Guidance { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int?> StandardAccountId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<bool> UsePageBreak { get; set; }
	}
	#endregion
	#region ChangeVatTypePropertiesModelUpdate
	public partial class ChangeVatTypePropertiesModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<VatType>
	{
		public global::Qualara.Core.Contract.Api.Optional<string> Code { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<string> DisplayName { get; set; }
		/// <summary>
		/// StandardVatTypeId is nullable inside its Optional, so null is a sendable value. Code and
		/// DisplayName are optional strings.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<int?> StandardVatTypeId { get; set; }
	}
	#endregion
	#region CheckAccountingAppendixAttachmentsExistsRequest
	public partial class CheckAccountingAppendixAttachmentsExistsRequest : global::Qualara.Core.Contract.Api.Requests.IRequest
	{
		public required int AppendixNumber { get; set; }
		/// <summary>
		/// IsPdf is an Optional of BoolFilterOptions rather than of bool. AppendixNumber and
		/// OrganizationalUnitId are both required.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<global::Qualara.Core.Contract.Api.BoolFilterOptions> IsPdf { get; set; }
		public required int OrganizationalUnitId { get; set; }
	}
	#endregion
	#region CheckActorAccountingDataExistenceRequest
	public partial class CheckActorAccountingDataExistenceRequest : global::Qualara.Core.Contract.Api.Requests.IRequest
	{
		/// <summary>
		/// The kinds come as an array, so they keep the caller's order, and the type does not
		/// exclude duplicates. RelatedEntityId is required.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<AccountingDataExistenceKind[]> RelatedEntitiesToCheck { get; set; }
		public required int RelatedEntityId { get; set; }
	}
	#endregion
	#region CheckAiiaIntegrationSetRequest
	public partial class CheckAiiaIntegrationSetRequest : global::Qualara.Core.Contract.Api.Requests.IRequest
	{
	}
	#endregion
	#region CheckAppendixesAutomaticBookingFailedRequest
	public partial class CheckAppendixesAutomaticBookingFailedRequest : global::Qualara.Core.Contract.Api.Requests.IRequest
	{
		/// <summary>
		/// Each element pairs an appendix number with an organizational unit through
		/// AppendixNumberAndOrganizationalUnit. Marking the list required forces it to be assigned
		/// but does not forbid an empty list.
		/// </summary>
		public required global::System.Collections.Generic.IList<AppendixNumberAndOrganizationalUnit> Appendixes { get; set; }
	}
	#endregion
	#region CheckAppendixesBookedRequest
	public partial class CheckAppendixesBookedRequest : global::Qualara.Core.Contract.Api.Requests.IRequest
	{
		/// <summary>
		/// This takes appendix ids, whereas CheckDraftSourceFlowsProcessedForAppendixesRequest
		/// takes appendix numbers. Both are IList&lt;int&gt;, so handing one list to the other
		/// property compiles without any warning.
		/// </summary>
		public required global::System.Collections.Generic.IList<int> AppendixIds { get; set; }
	}
	#endregion
	#region CheckAppendixExportedToEconomicRequest
	public partial class CheckAppendixExportedToEconomicRequest : global::Qualara.Core.Contract.Api.Requests.IRequest
	{
		/// <summary>
		/// The appendix is named by the pair of AppendixNo and OrganizationalUnitId, both required,
		/// as in CheckAccountingAppendixAttachmentsExistsRequest.
		/// </summary>
		public required int AppendixNo { get; set; }
		public required int OrganizationalUnitId { get; set; }
	}
	#endregion
	#region CheckAppendixHasFinancialEntriesRequest
	public partial class CheckAppendixHasFinancialEntriesRequest : global::Qualara.Core.Contract.Api.Requests.IRequest
	{
		public required int AppendixId { get; set; }
	}
	#endregion
	#region CheckAppendixHasFinancialEntriesResult
	public partial class CheckAppendixHasFinancialEntriesResult
	{
		/// <summary>
		/// HasFinancialEntries is a bool?, so it can hold true, false or null. ResultCode is
		/// reported next to it.
		/// </summary>
		public bool? HasFinancialEntries { get; set; }
		public CheckAppendixHasFinancialEntriesResultCode ResultCode { get; set; }
	}
	#endregion
	#region CheckCreditorCategoriesValidForCurrentAccountingMetadataRequest
	public partial class CheckCreditorCategoriesValidForCurrentAccountingMetadataRequest : global::Qualara.Core.Contract.Api.Requests.IRequest
	{
	}
	#endregion
	#region CheckCreditorCategoriesValidRequest
	public partial class CheckCreditorCategoriesValidRequest : global::Qualara.Core.Contract.Api.Requests.IRequest
	{
	}
	#endregion
	#region CheckDefaultOrganizationalUnitValidForDebtorRequest
	public partial class CheckDefaultOrganizationalUnitValidForDebtorRequest : global::Qualara.Core.Contract.Api.Requests.IRequest
	{
		/// <summary>
		/// All three ids are required. DefaultOrganizationalUnitId and
		/// PreferencesOrganizationalUnitId are separate ints, so nothing here stops them from being
		/// equal.
		/// </summary>
		public required int ActorId { get; set; }
		public required int DefaultOrganizationalUnitId { get; set; }
		public required int PreferencesOrganizationalUnitId { get; set; }
	}
	#endregion
	#region CheckDefaultOrganizationalUnitValidForDebtorResult
	public partial class CheckDefaultOrganizationalUnitValidForDebtorResult
	{
		/// <summary>
		/// ErrorMessage is annotated as nullable, and this class does not link it to IsValid.
		/// </summary>
		public string? ErrorMessage { get; set; }
		public bool IsValid { get; set; }
	}
	#endregion
	#region CheckDraftExistsRequest
	public partial class CheckDraftExistsRequest : global::Qualara.Core.Contract.Api.Requests.IRequest
	{
		/// <summary>
		/// Identifier is required, while IdsToExclude and OrganizationalUnitId are optional. A
		/// request can therefore carry only the identifier.
		/// </summary>
		public required string Identifier { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<global::System.Collections.Generic.IList<int>> IdsToExclude { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }
	}
	#endregion
	#region CheckDraftSourceFlowsProcessedForAppendixesRequest
	public partial class CheckDraftSourceFlowsProcessedForAppendixesRequest : global::Qualara.Core.Contract.Api.Requests.IRequest
	{
		public required global::System.Collections.Generic.IList<int> AppendixNumbers { get; set; }
	}
	#endregion
	#region CheckDraftSourceFlowsProcessedForAppendixesResult
	public partial class CheckDraftSourceFlowsProcessedForAppendixesResult
	{
		/// <summary>
		/// The flag is named IsProcessed here but Processed on the invoice-flow result, so code
		/// handling both results must use each name.
		/// </summary>
		public bool IsProcessed { get; set; }
	}
	#endregion
	#region CheckDraftSourceFlowsProcessedForInvoicesRequest
	public partial class CheckDraftSourceFlowsProcessedForInvoicesRequest : global::Qualara.Core.Contract.Api.Requests.IRequest
	{
		/// <summary>
		/// EntryKind is required alongside the identifiers. The invoice identifiers are strings,
		/// unlike the int appendix numbers in the appendix-flow request.
		/// </summary>
		public required EntryKind EntryKind { get; set; }
		public required global::System.Collections.Generic.IList<string> InvoiceIdentifiers { get; set; }
	}
	#endregion
	#region CheckDraftSourceFlowsProcessedForInvoicesResult
	public partial class CheckDraftSourceFlowsProcessedForInvoicesResult
	{
		public bool Processed { get; set; }
	}
	#endregion
	#region CheckExportToEconomicTurnedOnRequest
	public partial class CheckExportToEconomicTurnedOnRequest : global::Qualara.Core.Contract.Api.Requests.IRequest
	{
		/// <summary>
		/// The organizational unit is required, unlike CheckFinancialDateValidRequest, where it is
		/// optional.
		/// </summary>
		public required int OrganizationalUnitId { get; set; }
	}
	#endregion
	#region CheckExportToEconomicTurnedOnResult
	public partial class CheckExportToEconomicTurnedOnResult
	{
		public bool IsTurnedOn { get; set; }
	}
	#endregion
	#region CheckFinancialDateValidRequest
	public partial class CheckFinancialDateValidRequest : global::Qualara.Core.Contract.Api.Requests.IRequest
	{
		/// <summary>
		/// FinancialDate is required and keeps its UTC offset. OrganizationalUnitId is optional.
		/// </summary>
		public required global::System.DateTimeOffset FinancialDate { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }
	}
	#endregion
	#region CheckFinancialEntriesOutsidePeriodsRequest
	public partial class CheckFinancialEntriesOutsidePeriodsRequest : global::Qualara.Core.Contract.Api.Requests.IRequest
	{
		/// <summary>
		/// Both filters are optional, so a request may carry neither, either or both.
		/// </summary>
		public global::Qualara.Core.Contract.Api.Optional<int> FinancialAccountId { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<global::System.Collections.Generic.IList<int>> OrganizationalUnitIds { get; set; }
	}
	#endregion
	#region CheckFinancialEntriesOutsidePeriodsResult
	public partial class CheckFinancialEntriesOutsidePeriodsResult
	{
		/// <summary>
		/// The flag is phrased as the absence of entries, so its sense runs opposite to the
		/// request's name.
		/// </summary>
		public bool NoEntriesOutsidePeriods { get; set; }
	}
	#endregion
	#region CheckImportAccountingDraftEntriesProcessedDuplicatedRequest
	public partial class CheckImportAccountingDraftEntriesProcessedDuplicatedRequest : global::Qualara.Core.Contract.Api.Requests.IRequest
	{
		/// <summary>
		/// DraftEntryIds is a required read-only list paired with a required DraftId.
		/// </summary>
		public required global::System.Collections.Generic.IReadOnlyList<int> DraftEntryIds { get; set; }
		public required int DraftId { get; set; }
	}
	#endregion
	#region CheckIncomingPaymentOptionsValidRequest
	public partial class CheckIncomingPaymentOptionsValidRequest : global::Qualara.Core.Contract.Api.Requests.IRequest
	{
	}
	#endregion
	#region CheckIsVatFinancialAccountRequest
	public partial class CheckIsVatFinancialAccountRequest : global::Qualara.Core.Contract.Api.Requests.IRequest
	{
		/// <summary>
		/// AccountId is the only member and is required.
		/// </summary>
		public required int AccountId { get; set; }
	}
	#endregion
	#region CheckOutgoingPaymentOptionsValidRequest
	public partial class CheckOutgoingPaymentOptionsValidRequest : global::Qualara.Core.Contract.Api.Requests.IRequest
	{
	}
	#endregion
	#region CheckPendingAiiaTransactionsLoadingRequest
	public partial class CheckPendingAiiaTransactionsLoadingRequest : global::Qualara.Core.Contract.Api.Requests.IRequest
	{
		/// <summary>
		/// The draft id is required, and it is the request's only member.
		/// </summary>
		public required int ImportAccountingDraftId { get; set; }
	}
	#endregion
	#region CheckPendingAiiaTransactionsLoadingResult
	public partial class CheckPendingAiiaTransactionsLoadingResult
	{
		/// <summary>
		/// The result is a single bool.
		/// </summary>
		public bool AnyPendingRequisition { get; set; }
	}
	#endregion
	#region CheckPeriodOverlapsOtherPeriodsRequest
	public partial class CheckPeriodOverlapsOtherPeriodsRequest : global::Qualara.Core.Contract.Api.Requests.IRequest
	{
		/// <summary>
		/// Dates is required as a Range of DateTimeOffset values. PeriodId is optional and
		/// independent of it.
		/// </summary>
		public required global::Qualara.Core.Contract.Api.Range<global::System.DateTimeOffset> Dates { get; set; }
		public global::Qualara.Core.Contract.Api.Optional<int> PeriodId { get; set; }
	}
	#endregion
}
