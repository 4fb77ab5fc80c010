/*
 * Declares the names of financial settings and of the categories that group them, each as a const
 * string. The link between member name and literal is loose: many literals equal the member name
 * minus a trailing "SettingSystemName", "SystemName", "SettingName" or "Setting", but which part
 * is dropped varies, and a few literals share nothing with the name. When matching a key, copy the
 * literal shown here rather than rebuilding it from the name. As consts, these literals are
 * compiled into every referencing assembly.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Members are in alphabetical order of name, ignoring case, so related keys sit together by
    /// common prefix, such as Invoice, PurchaseInvoice and SalesOrder.
    /// </summary>
    public static class FinancialSettingsConstants
    {
        /// <summary>
        /// A worked case of the suffix rule: AutoSaveSettingSystemName keeps "Setting" in
        /// "AutoSaveSetting", while CopyRecipientEmailSettingSystemName drops both words to give
        /// "CopyRecipientEmail".
        /// </summary>
        public const string AutoSaveSettingSystemName = "AutoSaveSetting";
        /// <summary>
        /// Category keys drop "SystemName" and end in "Category", for example
        /// "CommunicationCategory"; the loyalty-points category below is the one exception.
        /// </summary>
        public const string CommunicationCategorySystemName = "CommunicationCategory";
        public const string ContactPersonRoleSettingSystemName = "ContactPersonRoleSetting";
        public const string CopyRecipientEmailSettingSystemName = "CopyRecipientEmail";
        public const string CreateGiftCardsOnlyInCashRegister = "CreateGiftCardsOnlyInCashRegister";
        public const string CreateNewGiftCardOnSale = "CreateNewGiftCardOnSale";
        /// <summary>
        /// Some members have no suffix, and their literal equals the name, as here and with
        /// CreateGiftCardsOnlyInCashRegister, CreateNewGiftCardOnSale and
        /// GenerateGiftCardsWebCodes.
        /// </summary>
        public const string CreditNoteInvoiceDateBehaviorSetting = "CreditNoteInvoiceDateBehaviorSetting";
        public const string DefaultPhoneTypeSettingSystemName = "DefaultPhoneType";
        /// <summary>
        /// Here the "SettingName" suffix is dropped entirely; compare
        /// PurchaseInvoiceAddToStockAtProcessingSettingName, whose literal keeps "Setting".
        /// </summary>
        public const string DisallowSellingNotAvailableInstanceInOtherOuSettingName = "DisallowSellingNotAvailableInstanceInOtherOu";
        public const string DiscountSelectionStrategySettingSystemName = "DiscountSelectionStrategySetting";
        public const string EanInvoiceCategorySystemName = "EanInvoiceCategory";
        /// <summary>
        /// This category key and the three keys after it share one prefix; the member-number and
        /// password keys drop "SettingSystemName", while EPayMd5Key's literal equals its name.
        /// </summary>
        public const string EPayCategorySystemName = "EPayCategory";
        public const string EPayMd5Key = "EPayMd5Key";
        public const string EPayMemberNumberSettingSystemName = "EPayMemberNumber";
        public const string EPayPasswordSettingSystemName = "EPayPassword";
        public const string ExpectPhoneOnCustomerCreationSettingSystemName = "ExpectPhoneOnCustomerCreationSetting";
        public const string ForceSelectDebtorCreditorCategorySettingSystemName = "ForceSelectDebtorCreditorCategory";
        public const string GeneralSenderDisplayNameSettingSystemName = "GeneralSenderDisplayName";
        public const string GeneralSenderEmailSettingSystemName = "GeneralSenderEmail";
        public const string GenerateGiftCardsWebCodes = "GenerateGiftCardsWebCodes";
        public const string GiftCardCategorySystemName = "GiftCardCategory";
        public const string IncomingEanEmptyLineProductSettingSystemName = "IncomingEanEmptyLineProductSetting";
        /// <summary>
        /// The FTP folder, password and user-name keys drop only "SystemName", for example
        /// "IncomingEanFtpPassword"; like every member here, they hold a setting's name, not its
        /// value.
        /// </summary>
        public const string IncomingEanFtpFolderPathSystemName = "IncomingEanFtpFolderPath";
        public const string IncomingEanFtpPasswordSystemName = "IncomingEanFtpPassword";
        public const string IncomingEanFtpUserNameSystemName = "IncomingEanFtpUserName";
        public const string IncomingEanUsePhoneAsSupplierIdentifierSystemName = "IncomingEanUsePhoneAsSupplierIdentifier";
        /// <summary>
        /// These two neighbouring keys are easy to confuse: "InvoiceAutoFillInvoiceDateAtBooking"
        /// has no "Setting" in it, while the next literal is "InvoiceAutoFillInvoiceDateSetting".
        /// </summary>
        public const string InvoiceAutoFillInvoiceDateAtBookingSettingSystemName = "InvoiceAutoFillInvoiceDateAtBooking";
        public const string InvoiceAutoFillInvoiceDateSettingSystemName = "InvoiceAutoFillInvoiceDateSetting";
        public const string InvoiceCategorySystemName = "InvoiceCategory";
        public const string InvoiceCloseOnBookSettingSystemName = "InvoiceCloseOnBook";
        public const string InvoiceCreditNoteAppendixBehaviourSettingSystemName = "InvoiceCreditNoteAppendixBehaviour";
        public const string InvoiceDuePaymentDaysSettingSystemName = "InvoiceDuePaymentDays";
        public const string InvoiceExportAfterBookSettingSystemName = "InvoiceExportAfterBook";
        /// <summary>
        /// This member and InvoiceUsePreviousItemStockLocation have no suffix, and their literals
        /// equal their names.
        /// </summary>
        public const string InvoiceIncludeProductInstanceRelatedReportsOnExport = "InvoiceIncludeProductInstanceRelatedReportsOnExport";
        public const string InvoiceIsProductInstanceRequiredSettingSystemName = "InvoiceIsProductInstanceRequiredSetting";
        public const string InvoicePaymentDateCalculationBehaviourSettingSystemName = "InvoicePaymentDateCalculationBehaviourSetting";
        public const string InvoicePaymentIdentifierBehaviourSettingSystemName = "InvoicePaymentIdentifierBehaviourSetting";
        public const string InvoiceReportBodyTemplateSettingSystemName = "InvoiceReportBodyTemplate";
        public const string InvoiceReportSubjectTemplateSettingSystemName = "InvoiceReportSubjectTemplate";
        public const string InvoiceSenderDisplayNameSettingSystemName = "InvoiceSenderDisplayName";
        public const string InvoiceSenderEmailSettingSystemName = "InvoiceSenderEmail";
        public const string InvoiceShowAccountOnItemSettingSystemName = "InvoiceShowAccountOnItem";
        public const string InvoiceShowActionCodeOnItemSettingSystemName = "InvoiceShowActionCodeOnItem";
        public const string InvoiceShowProfitByDefaultSettingSystemName = "InvoiceShowProfitByDefault";
        public const string InvoiceSkipLocationsRepairOnRebookSettingSystemName = "InvoiceSkipLocationsRepairOnRebookSetting";
        public const string InvoiceSupportPurchaseBackSettingSystemName = "InvoiceSupportPurchaseBackSetting";
        public const string InvoiceUsePreviousItemStockLocation = "InvoiceUsePreviousItemStockLocation";
        public const string InvoiceUseStockLocationBehaviourIfOutOfStockSettingSystemName = "InvoiceUseStockLocationBehaviourIfOutOfStockSetting";
        public const string InvoiceWaitForBookingCompletionSettingSystemName = "InvoiceWaitForBookingCompletionSetting";
        public const string IsEanSendingEnabledSystemName = "IsEanSendingEnabled";
        /// <summary>
        /// The three Is...Setting members drop the trailing "Setting", for example
        /// "IsReturningProductInstanceSupported".
        /// </summary>
        public const string IsPurchasingProductInstanceWithUsedVatSupportedSetting = "IsPurchasingProductInstanceWithUsedVatSupported";
        public const string IsReturningProductInstanceSupportedSetting = "IsReturningProductInstanceSupported";
        public const string IsYamahaIntegrationSupportedSetting = "IsYamahaIntegrationSupported";
        /// <summary>
        /// Unlike the other category keys, this literal keeps the whole member name,
        /// "LoyaltyPointsCategorySystemName", not "LoyaltyPointsCategory".
        /// </summary>
        public const string LoyaltyPointsCategorySystemName = "LoyaltyPointsCategorySystemName";
        /// <summary>
        /// The two loyalty rate keys have no suffix; their literals equal their member names.
        /// </summary>
        public const string LoyaltySettingDefaultAmountToPointsRate = "LoyaltySettingDefaultAmountToPointsRate";
        public const string LoyaltySettingPointsToAmountRate = "LoyaltySettingPointsToAmountRate";
        public const string OutgoingPaymentsCategorySystemName = "OutgoingPaymentsCategory";
        /// <summary>
        /// The two outgoing-payment setting keys keep their full member names as literals, while
        /// the category key above them drops "SystemName".
        /// </summary>
        public const string OutgoingPaymentsSettingGenerateFileImmediately = "OutgoingPaymentsSettingGenerateFileImmediately";
        public const string OutgoingPaymentsSettingGroupExportLines = "OutgoingPaymentsSettingGroupExportLines";
        public const string PaymentLinksCategorySystemName = "PaymentLinksCategory";
        /// <summary>
        /// The literal is "PaymentLinksRootHost", unrelated to the member name, so searching key
        /// data for "TenantBaseUrl" finds nothing.
        /// </summary>
        public const string PaymentLinksTenantBaseUrl = "PaymentLinksRootHost";
        public const string PaymentSystemMerchantNumber = "PaymentSystemMerchantNumber";
        public const string PreferredCommunicationSettingSystemName = "PreferredCommunication";
        public const string PrintComposedProductAsOneLineSettingSystemName = "PrintComposedProductAsOneLineSetting";
        public const string PromptForLocationOnPurchaseSettingSystemName = "PromptForLocationOnPurchaseSetting";
        public const string PurchaseDeliveryAutoAddToStockOnSaveSettingSystemName = "PurchaseDeliveryAutoAddToStockOnSaveSetting";
        public const string PurchaseDeliveryCategorySystemName = "PurchaseDeliveryCategory";
        public const string PurchaseDeliveryUpdateProductOnDeliveryChangesSettingSystemName = "PurchaseDeliveryUpdateProductOnDeliveryChangesSetting";
        /// <summary>
        /// Within the PurchaseInvoice block the suffix handling varies: AddToStockAtProcessing
        /// keeps "Setting", ApprovalFlowEnabled drops "SettingName",
        /// AttachmentAbsenceOnBookCheckKind has no suffix, and AutoUpdateDefaultCostPrice drops
        /// "SettingSystemName".
        /// </summary>
        public const string PurchaseInvoiceAddToStockAtProcessingSettingName = "PurchaseInvoiceAddToStockAtProcessingSetting";
        public const string PurchaseInvoiceAllowInvoiceDateInFutureSettingSystemName = "PurchaseInvoiceAllowInvoiceDateInFutureSetting";
        public const string PurchaseInvoiceApprovalFlowEnabledSettingName = "PurchaseInvoiceApprovalFlowEnabled";
        public const string PurchaseInvoiceApprovalPriceToleranceSettingName = "PurchaseInvoiceApprovalPriceTolerance";
        public const string PurchaseInvoiceAttachmentAbsenceOnBookCheckKind = "PurchaseInvoiceAttachmentAbsenceOnBookCheckKind";
        public const string PurchaseInvoiceAutoUpdateDefaultCostPriceSettingSystemName = "PurchaseInvoiceAutoUpdateDefaultCostPrice";
        public const string PurchaseInvoiceCategorySystemName = "PurchaseInvoiceCategory";
        public const string PurchaseInvoiceCreateNewWhenBookedSettingSystemName = "PurchaseInvoiceCreateNewWhenBooked";
        public const string PurchaseInvoiceCreditNoteAppendixBehaviourSettingSystemName = "PurchaseInvoiceCreditNoteAppendixBehaviour";
        public const string PurchaseInvoiceExpectedAmountRoundingThresholdSettingSystemName = "PurchaseInvoiceExpectedAmountRoundingThresholdSetting";
        public const string PurchaseInvoiceIsSupplierReferenceRequiredSettingSystemName = "PurchaseInvoiceIsSupplierReferenceRequiredSetting";
        public const string PurchaseInvoicePaymentDateCalculationBehaviourSettingSystemName = "PurchaseInvoicePaymentDateCalculationBehaviourSetting";
        public const string PurchaseInvoicePreventDeliveryDateChangingSettingName = "PurchaseInvoicePreventDeliveryDateChangingSetting";
        public const string PurchaseInvoicePreventManualAddingToStockSettingName = "PurchaseInvoicePreventManualAddingToStockSetting";
        public const string PurchaseInvoiceShowAccountOnItemSettingSystemName = "PurchaseInvoiceShowAccountOnItem";
        /// <summary>
        /// The two Skip keys differ in form: "PurchaseInvoiceSkipProcessedState" against
        /// "PurchaseInvoiceSkipStockBookingSetting".
        /// </summary>
        public const string PurchaseInvoiceSkipProcessedStateSettingSystemName = "PurchaseInvoiceSkipProcessedState";
        public const string PurchaseInvoiceSkipStockBookingSettingSystemName = "PurchaseInvoiceSkipStockBookingSetting";
        /// <summary>
        /// The purchase-invoice and purchase-order duplicate-check keys differ only in their
        /// leading word, for example "PurchaseOrderSupplierReferenceDuplicateCheckKind".
        /// </summary>
        public const string PurchaseInvoiceSupplierReferenceDuplicateCheckKindSettingSystemName = "PurchaseInvoiceSupplierReferenceDuplicateCheckKind";
        public const string PurchaseInvoiceUpdateProductOnInvoiceChangesSettingSystemName = "PurchaseInvoiceUpdateProductOnInvoiceChangesSetting";
        public const string PurchaseOrderAutoOrderOnSaveSettingSystemName = "PurchaseOrderAutoOrderOnSaveSetting";
        public const string PurchaseOrderCategorySystemName = "PurchaseOrderCategory";
        public const string PurchaseOrderSupplierReferenceDuplicateCheckKindSettingSystemName = "PurchaseOrderSupplierReferenceDuplicateCheckKind";
        public const string PurchaseOrderUpdateProductOnOrderChangesSettingSystemName = "PurchaseOrderUpdateProductOnOrderChangesSetting";
        public const string ReportsCategorySystemName = "ReportsCategory";
        public const string SalesOrderAutoFillInvoiceDateSettingSystemName = "SalesOrderAutoFillInvoiceDateSetting";
        /// <summary>
        /// The sales-order and sales-order-quote template, sender-name and sender-email keys all
        /// drop "SettingSystemName", for example "SalesOrderQuoteSenderEmail", while the auto-fill
        /// key above keeps "Setting".
        /// </summary>
        public const string SalesOrderQuoteReportBodyTemplateSettingSystemName = "SalesOrderQuoteReportBodyTemplate";
        public const string SalesOrderQuoteReportSubjectTemplateSettingSystemName = "SalesOrderQuoteReportSubjectTemplate";
        public const string SalesOrderQuoteSenderDisplayNameSettingSystemName = "SalesOrderQuoteSenderDisplayName";
        public const string SalesOrderQuoteSenderEmailSettingSystemName = "SalesOrderQuoteSenderEmail";
        public const string SalesOrderReportBodyTemplateSettingSystemName = "SalesOrderReportBodyTemplate";
        public const string SalesOrderReportSubjectTemplateSettingSystemName = "SalesOrderReportSubjectTemplate";
        public const string SalesOrderSenderDisplayNameSettingSystemName = "SalesOrderSenderDisplayName";
        public const string SalesOrderSenderEmailSettingSystemName = "SalesOrderSenderEmail";
        public const string SendEanInvoiceAutomaticallySystemName = "SendEanInvoiceAutomatically";
        /// <summary>
        /// The seven Sender keys carry no suffix, and their literals equal their member names, from
        /// "SenderAddress" to "SenderPostalCode".
        /// </summary>
        public const string SenderAddress = "SenderAddress";
        public const string SenderCity = "SenderCity";
        public const string SenderCompanyName = "SenderCompanyName";
        public const string SenderCountryCode = "SenderCountryCode";
        public const string SenderEmail = "SenderEmail";
        public const string SenderMobile = "SenderMobile";
        public const string SenderPostalCode = "SenderPostalCode";
        /// <summary>
        /// The root literal is "FinancialRoot", not "SettingsRoot", and it also differs from
        /// FinancialHelpTags.SettingCategoryFinancialRoot, so neither constant can stand in for the
        /// other.
        /// </summary>
        public const string SettingsRootSystemName = "FinancialRoot";
        public const string ShipmentLabelsCategorySystemName = "ShipmentLabelsCategory";
        /// <summary>
        /// This member keeps "SystemName" in its literal, unlike the category key just above it.
        /// </summary>
        public const string ShipmentLabelsPhysicalPrinterSystemName = "ShipmentLabelsPhysicalPrinterSystemName";
        /// <summary>
        /// The five keys sharing this prefix have no suffix, and their literals equal their member
        /// names.
        /// </summary>
        public const string ShipmondoApiGatewayUrl = "ShipmondoApiGatewayUrl";
        public const string ShipmondoApiKey = "ShipmondoApiKey";
        public const string ShipmondoApiUser = "ShipmondoApiUser";
        public const string ShipmondoOwnAgreement = "ShipmondoOwnAgreement";
        public const string ShipmondoTestMode = "ShipmondoTestMode";
        /// <summary>
        /// The two lookup keys differ in form: the availability key keeps its name, while
        /// ShowSoldInstancesInSalesEntitiesLookupSettingSystemName drops only "SystemName"; both
        /// literals end in "Setting".
        /// </summary>
        public const string ShowAvailabilityFilterInSalesEntitiesLookupSetting = "ShowAvailabilityFilterInSalesEntitiesLookupSetting";
        public const string ShowSoldInstancesInSalesEntitiesLookupSettingSystemName = "ShowSoldInstancesInSalesEntitiesLookupSetting";
        public const string StoreFinancialAddressesSettingSystemName = "StoreFinancialAddresses";
        public const string SubscriptionCategorySystemName = "SubscriptionCategory";
        public const string SupportDispatchesSettingSystemName = "SupportDispatchesSetting";
        public const string SupportPurchasingBackInstanceWithUsedVatFromOrganizationWithCvrSettingName = "SupportPurchasingBackInstanceWithUsedVatFromOrganizationWithCvr";
        /// <summary>
        /// This member maps to the short literal "RentalContracts", without "Support" or "Setting",
        /// unlike its neighbours "SupportDispatchesSetting" and "SupportSubscriptions".
        /// </summary>
        public const string SupportRentalContractsSettingSystemName = "RentalContracts";
        public const string SupportSubscriptionsSettingSystemName = "SupportSubscriptions";
        public const string TextProductSettingSystemName = "TextProductSetting";
        public const string UnknownProductSetting = "UnknownProductSetting";
        public const string UseCreatorAsSenderEmailSettingSystemName = "UseCreatorAsSenderEmail";
        /// <summary>
        /// This literal keeps the whole member name, including "SettingSystemName".
        /// </summary>
        public const string WarnOnDiscardSettingSystemName = "WarnOnDiscardSettingSystemName";
    }
}
