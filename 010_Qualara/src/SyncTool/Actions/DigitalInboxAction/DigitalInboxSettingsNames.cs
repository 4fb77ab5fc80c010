/*
 * Names the settings of the digital inbox action as string constants and publishes them, through
 * GetParameters, as a list of ParameterInfo descriptors. Each constant's value is identical to its
 * identifier, and that value is what gets registered, so editing a value renames the setting while
 * renaming only the identifier does not. GetParameters registers every constant declared here plus
 * one literal name, "IsTestMode", which has no constant. Per entry, a descriptor may set a
 * ParameterType, a SupportOverwrite flag and an IsHidden flag; entries that leave a property out
 * get whatever default ParameterInfo carries.
 */
using Qualara.SyncTool.Sync.BaseClasses;
using System.Collections.Generic;

namespace Qualara.SyncTool.Actions.DigitalInboxAction
{
    /// <summary>
    /// Holds only constants and one static factory method, so no state is shared between calls.
    /// </summary>
    public static class DigitalInboxSettingsNames
    {
        /// <summary>
        /// Registered without a type or flags, as is the next name; in the list
        /// MoveToManualProcessingOnFailure comes first, so list order does not follow declaration
        /// order.
        /// </summary>
        public const string MoveToManualProcessingIfNoSupplierInvoiceNumber = "MoveToManualProcessingIfNoSupplierInvoiceNumber";
        public const string MoveToManualProcessingOnFailure = "MoveToManualProcessingOnFailure";
        public const string ForwardToCustomerAccountNumber = "ForwardToCustomerAccountNumber";
        /// <summary>
        /// Registered with SupportOverwrite = false, like SupplierAccountNumber and SupplierEmail
        /// that follow.
        /// </summary>
        public const string SupplierIdentifier = "SupplierIdentifier";
        public const string SupplierAccountNumber = "SupplierAccountNumber";
        public const string SupplierEmail = "SupplierEmail";
        /// <summary>
        /// Registered with IsHidden = true and no ParameterType, unlike the Boolean-typed enable
        /// switches further down.
        /// </summary>
        public const string RegExEnable = "RegExEnable";
        /// <summary>
        /// Registered as ParameterType.RegExParameterInfo with SupportOverwrite = true and IsHidden
        /// = true.
        /// </summary>
        public const string RegExs = "RegExs";
        /// <summary>
        /// Registered as ParameterType.RegExReplaceParameterInfo with SupportOverwrite = true but,
        /// unlike RegExs, not hidden.
        /// </summary>
        public const string RegExReplace = "RegExReplace";
        public const string DecimalSeparator = "DecimalSeparator";
        public const string RequireInstance = "RequireInstance";
        /// <summary>
        /// The AzureAi names carry explicit types: Enable and EnabledAsFallback are registered as
        /// Boolean, while Model, EndPoint and Key are registered as String.
        /// </summary>
        public const string AzureAiEnable = "AzureAiEnable";
        public const string AzureAiModel = "AzureAiModel";
        public const string AzureAiEndPoint = "AzureAiEndPoint";
        public const string AzureAiKey = "AzureAiKey";
        public const string AzureAiEnabledAsFallback = "AzureAiEnabledAsFallback";

        //InvoiceExtractor Parameters
        public const string AiInvoiceExtractorFallbackEnable = "AiInvoiceExtractorFallbackEnable";
        /// <summary>
        /// In this group the provider, model and API key are registered as String, and the two
        /// switches, AiInvoiceExtractorFallbackEnable and AiInvoiceExtractorAsPrimary, as Boolean.
        /// </summary>
        public const string AiInvoiceProvider = "AiInvoiceProvider";
        public const string AiInvoiceModel = "AiInvoiceModel";
        public const string AiInvoiceApiKey = "AiInvoiceApiKey";
        public const string AiInvoiceExtractorAsPrimary = "AiInvoiceExtractorAsPrimary";

        /// <summary>
        /// Registered without a ParameterType, unlike the neighbouring MandatoryPaymentDueDate,
        /// AllowFik and CheckDuplicateSupplierInvoice, which are all registered as Boolean.
        /// </summary>
        public const string FirstTryWithFirstPageOnly = "FirstTryWithFirstPageOnly";
        public const string MandatoryPaymentDueDate = "MandatoryPaymentDueDate";
        public const string AllowFik = "AllowFik";
        public const string CheckDuplicateSupplierInvoice = "CheckDuplicateSupplierInvoice";
        /// <summary>
        /// Directory, InputTestDirectory and InputTestFilePattern are registered with no type or
        /// flags, next to the literal "IsTestMode" entry that has no constant here.
        /// </summary>
        public const string Directory = "Directory";
        public const string InputTestDirectory = "InputTestDirectory";
        public const string InputTestFilePattern = "InputTestFilePattern";
        /// <summary>
        /// Registered with no type or flags, early in the list beside
        /// AllowMultipleValuesSeperatedWithSpace, which is Boolean.
        /// </summary>
        public const string InputExcludeFileRegEx = "InputExcludeFileRegEx";
        public const string LogDebugInfo = "LogDebugInfo";
        /// <summary>
        /// The spelling of this value is part of the registered name; changing it changes the name
        /// GetParameters publishes.
        /// </summary>
        public const string AllowMultipleValuesSeperatedWithSpace = "AllowMultipleValuesSeperatedWithSpace";
        /// <summary>
        /// UnknownProductIdentifier, UnknownProductBlockBooking and EmptyProductIdentifier are all
        /// registered with SupportOverwrite = false and no ParameterType.
        /// </summary>
        public const string UnknownProductIdentifier = "UnknownProductIdentifier";
        public const string UnknownProductBlockBooking = "UnknownProductBlockBooking";
        public const string EmptyProductIdentifier = "EmptyProductIdentifier";
        /// <summary>
        /// The discount and shipping cost OptionKind and ProductIdentifier names, and the
        /// marketing, environmental and express fee identifiers, are all registered with
        /// SupportOverwrite = false.
        /// </summary>
        public const string DiscountOptionKind = "DiscountOptionKind";
        public const string DiscountProductIdentifier = "DiscountProductIdentifier";
        public const string MarketingCostProductIdentifier = "MarketingCostProductIdentifier";
        public const string EnvironmentalFeeProductIdentifier = "EnvironmentalFeeProductIdentifier";
        public const string ExpressFeeProductIdentifier = "ExpressFeeProductIdentifier";
        /// <summary>
        /// IdentifierFormat and SenderNameRegEx are registered with SupportOverwrite = false and no
        /// type; MoveToManualProcessingOnSenderNameNoMatch is Boolean and also has SupportOverwrite
        /// = false.
        /// </summary>
        public const string IdentifierFormat = "IdentifierFormat";
        public const string SenderNameRegEx = "SenderNameRegEx";
        public const string MoveToManualProcessingOnSenderNameNoMatch = "MoveToManualProcessingOnSenderNameNoMatch";
        public const string ShippingCostOptionKind = "ShippingCostOptionKind";
        public const string ShippingCostProductIdentifier = "ShippingCostProductIdentifier";
        /// <summary>
        /// ForwardToEnable is registered as Boolean and ForwardToInvoiceSubject as String, while
        /// ForwardToCustomerAccountNumber, declared earlier, has no type set.
        /// </summary>
        public const string ForwardToEnable = "ForwardToEnable";
        public const string ForwardToInvoiceSubject = "ForwardToInvoiceSubject";
        public const string OcrHighResolution = "OcrHighResolution";
        /// <summary>
        /// Registered as ParameterType.String rather than as a numeric type.
        /// </summary>
        public const string TrivialityLimit = "TrivialityLimit";
        /// <summary>
        /// Registered as Boolean; the SupplierDocumentAttachmentTypeSystemName entry after it is
        /// String and is the last entry with SupportOverwrite = false.
        /// </summary>
        public const string AttachNonBookableDocumentToSupplier = "AttachNonBookableDocumentToSupplier";
        public const string SupplierDocumentAttachmentTypeSystemName = "SupplierDocumentAttachmentTypeSystemName";

        /// <summary>
        /// Builds a fresh list on every call from one array initializer, so a caller can add or
        /// remove entries without affecting other callers; entry order follows the initializer, not
        /// the declarations above.
        /// </summary>
        public static List<ParameterInfo> GetParameters()
        {
            var list = new List<ParameterInfo>();
            list.AddRange(new ParameterInfo[] {
                new ParameterInfo {ParameterName = MoveToManualProcessingOnFailure },
                new ParameterInfo {ParameterName = MoveToManualProcessingIfNoSupplierInvoiceNumber},
                new ParameterInfo {ParameterName = ForwardToCustomerAccountNumber },
                new ParameterInfo {ParameterName = AllowMultipleValuesSeperatedWithSpace, ParameterType = ParameterType.Boolean},
                new ParameterInfo {ParameterName = InputExcludeFileRegEx},
                new ParameterInfo {ParameterName = SupplierAccountNumber, SupportOverwrite = false },
                new ParameterInfo {ParameterName = SupplierIdentifier, SupportOverwrite = false },
                new ParameterInfo {ParameterName = SupplierEmail, SupportOverwrite = false },
                new ParameterInfo {ParameterName = RequireInstance },
                new ParameterInfo {ParameterName = RegExEnable, IsHidden = true },
                new ParameterInfo {ParameterName = IdentifierFormat, SupportOverwrite = false },
                new ParameterInfo {ParameterName = SenderNameRegEx, SupportOverwrite = false},
                new ParameterInfo {ParameterName = MoveToManualProcessingOnSenderNameNoMatch, ParameterType = ParameterType.Boolean, SupportOverwrite = false},
                new ParameterInfo {ParameterName = RegExs, SupportOverwrite = true, ParameterType = ParameterType.RegExParameterInfo, IsHidden = true },
                new ParameterInfo {ParameterName = RegExReplace, SupportOverwrite = true, ParameterType = ParameterType.RegExReplaceParameterInfo},
                new ParameterInfo {ParameterName = UnknownProductIdentifier, SupportOverwrite = false },
                new ParameterInfo {ParameterName = UnknownProductBlockBooking, SupportOverwrite = false },
                new ParameterInfo {ParameterName = EmptyProductIdentifier, SupportOverwrite = false },
                new ParameterInfo {ParameterName = EnvironmentalFeeProductIdentifier, SupportOverwrite = false },
                new ParameterInfo {ParameterName = ExpressFeeProductIdentifier, SupportOverwrite = false },
                new ParameterInfo {ParameterName = Directory , },
                new ParameterInfo {ParameterName = "IsTestMode" },
                new ParameterInfo {ParameterName = InputTestDirectory  },
                new ParameterInfo {ParameterName = InputTestFilePattern  },
                new ParameterInfo {ParameterName = FirstTryWithFirstPageOnly},
                new ParameterInfo {ParameterName = ShippingCostOptionKind, SupportOverwrite = false },
                new ParameterInfo {ParameterName = ShippingCostProductIdentifier, SupportOverwrite = false },
                new ParameterInfo {ParameterName = DiscountOptionKind, SupportOverwrite = false },
                new ParameterInfo {ParameterName = DiscountProductIdentifier, SupportOverwrite = false },
                new ParameterInfo {ParameterName = MarketingCostProductIdentifier, SupportOverwrite = false },
                new ParameterInfo {ParameterName = DecimalSeparator },
                new ParameterInfo {ParameterName = AzureAiEndPoint, ParameterType = ParameterType.String},
                new ParameterInfo { ParameterName = AzureAiKey, ParameterType = ParameterType.String},
                new ParameterInfo { ParameterName = AzureAiModel, ParameterType = ParameterType.String},
                new ParameterInfo { ParameterName = AzureAiEnable, ParameterType = ParameterType.Boolean},
                new ParameterInfo { ParameterName = AzureAiEnabledAsFallback, ParameterType = ParameterType.Boolean},
                new ParameterInfo {ParameterName = AiInvoiceExtractorFallbackEnable, ParameterType = ParameterType.Boolean},
                new ParameterInfo {ParameterName = AiInvoiceExtractorAsPrimary, ParameterType = ParameterType.Boolean},
                new ParameterInfo {ParameterName = AiInvoiceProvider, ParameterType = ParameterType.String},
                new ParameterInfo {ParameterName = AiInvoiceModel, ParameterType = ParameterType.String},
                new ParameterInfo {ParameterName = AiInvoiceApiKey, ParameterType = ParameterType.String},
                new ParameterInfo {ParameterName = MandatoryPaymentDueDate, ParameterType = ParameterType.Boolean },
                new ParameterInfo {ParameterName = AllowFik, ParameterType = ParameterType.Boolean},
                new ParameterInfo { ParameterName = CheckDuplicateSupplierInvoice, ParameterType = ParameterType.Boolean },
                new ParameterInfo { ParameterName = LogDebugInfo, ParameterType = ParameterType.Boolean},
                new ParameterInfo { ParameterName = ForwardToEnable, ParameterType = ParameterType.Boolean},
                new ParameterInfo { ParameterName = ForwardToInvoiceSubject, ParameterType = ParameterType.String},
                new ParameterInfo { ParameterName = OcrHighResolution, ParameterType = ParameterType.Boolean},
                new ParameterInfo { ParameterName = TrivialityLimit, ParameterType = ParameterType.String},
                new ParameterInfo { ParameterName = AttachNonBookableDocumentToSupplier, ParameterType = ParameterType.Boolean},
                new ParameterInfo { ParameterName = SupplierDocumentAttachmentTypeSystemName, ParameterType = ParameterType.String, SupportOverwrite = false },
            });

            return list;
        }
    }
}
