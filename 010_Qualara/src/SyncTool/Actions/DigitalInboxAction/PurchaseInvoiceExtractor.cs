/*
 * Turns a purchase-invoice PDF into a ParsedPdfResult by one of two routes. One route sends the
 * file bytes to the configured AI invoice extractor and copies its typed AiInvoiceData across. The
 * other runs Azure AI Document Intelligence and feeds each string field of each analyzed document
 * through a matching setter. Initialize must run first: it captures the step settings, prepares
 * _config (decimal separator and regex replace rules) and builds the AI extractor. Every parse
 * resets the shared _parsedPdfResult that all setters write into, so concurrent parses on one
 * instance would write into the same result. Most setters keep the first non-empty value they see,
 * and text values pass through the configured regex replacements, looked up by field name.
 */
using Azure.AI.FormRecognizer.DocumentAnalysis;
using Qualara.Core.Container;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Ai;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync;
using Qualara.SyncTool.Sync.BaseClasses;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Qualara.SyncTool.Actions.ProductsImportAction;

namespace Qualara.SyncTool.Actions.DigitalInboxAction
{
    public class PurchaseInvoiceExtractor
    {
        /// <summary>
        /// Result being built by the current parse. GetParsedPdfResult and MapAiInvoiceDataForTest
        /// replace it at the start of each call, and every Set* method reads it to decide whether a
        /// value is already present.
        /// </summary>
        private ParsedPdfResult _parsedPdfResult;
        
        /// <summary>
        /// Captured in Initialize. It supplies the decimal separator for VatAmount, ExpectedTotal
        /// and ExpectedTotalBeforeVat and the unknown-product identifier, while item and fee
        /// amounts use _config.DecimalSeparator instead.
        /// </summary>
        private StepSettings _activeSettings;
        private Settings _settings;
        /// <summary>
        /// Filled from the active step settings in Initialize. It holds the decimal separator used
        /// by most amount setters and the list of regex replace rules used by
        /// HandleReplaceRegExIfNeeded.
        /// </summary>
        private readonly PurchaseInvoiceExtractorConfig _config = new PurchaseInvoiceExtractorConfig();
        /// <summary>
        /// When true, GetValues splits a field on spaces and newlines, and the summing setters add
        /// up each parsed part.
        /// </summary>
        private bool _allowMultipleValuesSeperatedWithSpace;
        private IAiInvoiceExtractor _aiInvoiceExtractor;

        // Credential-manager entry for the fallback-AI key.
        private const string ApiKeyCredentialName = "QualaraSyncTool:AnthropicApi";

        /// <summary>
        /// Must be called before any parse, because _settings, _activeSettings, _config and the AI
        /// extractor are only assigned here.
        /// </summary>
        public void Initialize(IAppContainer appContainer, Settings settings)
        {
            _settings = settings;
            // Defaults to false, so multi-value splitting stays off unless the step enables it.
            _allowMultipleValuesSeperatedWithSpace = _settings.GetActiveStepBooleanParameterValue("AllowMultipleValuesSeperatedWithSpace", false);
            _activeSettings = settings.ActiveStepSettings;
            _config.Initialize(_activeSettings);
            // May be null; IsAiInvoiceExtractorAvailable checks for that before the extractor is
            // used.
            _aiInvoiceExtractor = BuildAiInvoiceExtractor(settings);
        }

        /// <summary>
        /// Builds the AI invoice fallback extractor from the active step settings.
        /// Returns null when the AI fallback is disabled or the provider cannot be created.
        /// </summary>
        private static IAiInvoiceExtractor BuildAiInvoiceExtractor(Settings settings)
        {
            // Defaults to true, so the fallback is built unless the step explicitly turns it off.
            bool enabled = settings.GetActiveStepBooleanParameterValue("AiInvoiceExtractorFallbackEnable", true);
            if (!enabled)
                return null;

            string provider = settings.GetActiveStepParameterValue("AiInvoiceProvider");
            string model = settings.GetActiveStepParameterValue("AiInvoiceModel");
            // The key may come back null when none of the three sources has one; it is still
            // passed to the factory, and IsConfigured on the result reports whether it can run.
            string apiKey = ResolveApiKey(settings);
            try
            {
                // Any exception from the factory, such as an unknown provider name, is swallowed
                // below and leaves the fallback disabled.
                return AiInvoiceExtractorFactory.Create(
                    provider,
                    apiKey,
                    model,
                    16000);
            }
            catch
            {
                // A misconfigured provider must never block the import: fall back to
                // no extractor.
                return null;
            }
        }

        /// <summary>
        /// Resolves the fallback-AI API key. Precedence (most explicit first):
        /// the step setting "AiInvoiceApiKey", the ANTHROPIC_API_KEY environment
        /// variable, then the external credential manager.
        /// </summary>
        private static string ResolveApiKey(Settings settings)
        {
            string fromSettings = settings.GetActiveStepParameterValue("AiInvoiceApiKey");
            if (!string.IsNullOrWhiteSpace(fromSettings))
                return fromSettings;

            string fromEnvironment = Environment.GetEnvironmentVariable("ANTHROPIC_API_KEY");
            if (!string.IsNullOrWhiteSpace(fromEnvironment))
                return fromEnvironment;

            // Last resort, reached only when both the setting and the environment variable are
            // blank.
            try
            {
                return CredentialManager.GetPassword(ApiKeyCredentialName);
            }
            catch
            {
                // The credential manager may be unavailable on this machine;
                // that must not break extractor construction.
                return null;
            }
        }

        /// <summary>
        /// True when the fallback-AI extractor is present and has a valid API key,
        /// i.e. the AI fallback can actually run.
        /// </summary>
        public bool IsAiInvoiceExtractorAvailable => _aiInvoiceExtractor?.IsConfigured == true;


        /// <summary>
        /// Returns null only when the file does not exist. forceUseAiInvoiceExtractor takes
        /// precedence over every other switch. When neither AI route is chosen, the caller gets a
        /// fresh, empty result, because no other parsing happens here. numberOfPagesFromStart is
        /// used only by the Document Intelligence route.
        /// </summary>
        public ParsedPdfResult GetParsedPdfResult(string pdfFile, ProcessingMessageInfo processingMessageInfo, bool forceUseAi = false, int? numberOfPagesFromStart=null, bool forceUseAiInvoiceExtractor = false)
        {
            if (!File.Exists(pdfFile))
                return null;

            // Used only to log the decimal separator; the null-conditional keeps a missing step
            // from breaking the log line.
            StepSettings settings = _settings.ActiveStepSettings;
            // A new result per call is required because the first-wins setters would otherwise
            // keep values from the previous PDF.
            _parsedPdfResult = new ParsedPdfResult();

            // The AI invoice extractor route returns straight away, so Document Intelligence is
            // never consulted in this case, even on failure.
            if (forceUseAiInvoiceExtractor)
            {
                ParseUsingAiInvoiceExtractor(pdfFile, processingMessageInfo);
                return _parsedPdfResult;
            }

            // forceUseAi overrides the AzureAiEnable step setting, which defaults to false.
            bool useAi = forceUseAi || _settings.GetActiveStepBooleanParameterValue("AzureAiEnable", false);
            
            if (useAi)
            {
                processingMessageInfo.AppendToLogInfo("Using AI engine. Model " + _settings.GetActiveStepParameterValue("AzureAiModel") + " DecimalSeparator " + settings?.DecimalSeparator);
                // Passes the whole Settings object rather than the active step, because the
                // Document Intelligence extractor takes Settings.
                ParseUsingAi(pdfFile, _settings, numberOfPagesFromStart);
            }
            return _parsedPdfResult;
        }

        /// <summary>
        /// Never throws: a missing key or any failure is written both to the processing log and to
        /// the result's own log. The caller then receives a result that may be empty or partly
        /// filled.
        /// </summary>
        private void ParseUsingAiInvoiceExtractor(string pdfFile, ProcessingMessageInfo processingMessageInfo)
        {
            if (!IsAiInvoiceExtractorAvailable)
            {
                string missingMessage = "AI invoice extractor is not configured (missing API key) - skipping AI fallback.";
                processingMessageInfo.AppendToLogInfo(missingMessage);
                _parsedPdfResult.AddLogMessage(missingMessage);
                return;
            }

            try
            {
                processingMessageInfo.AppendToLogInfo("Using AI invoice extractor: " + _aiInvoiceExtractor.ProviderName);
                // The whole PDF is read into memory and sent as bytes.
                byte[] pdfContent = File.ReadAllBytes(pdfFile);
                // CancellationToken.None means this call cannot be cancelled from here.
                AiInvoiceData aiData = _aiInvoiceExtractor.Extract(pdfContent, CancellationToken.None);

                // In this route Content holds the extractor's raw JSON, not document text as in
                // the Document Intelligence route.
                _parsedPdfResult.Content = aiData.RawJson;
                _parsedPdfResult.ParsedByProvider = _aiInvoiceExtractor.ProviderName;
                // Mapping runs inside the try, so an exception thrown during mapping is caught
                // below and logged. That includes a malformed IdentifierFormat raised by
                // ApplyIdentifierFormat, and any values already mapped stay in the result.
                MapAiInvoiceDataToResult(aiData);
            }
            catch (Exception ex)
            {
                string errorMessage = "AI invoice extractor failed: " + ex.Message;
                processingMessageInfo.AppendToLogInfo(errorMessage);
                _parsedPdfResult.AddLogMessage(errorMessage);
            }
        }

        /// <summary>
        /// Assigns fields directly without first-wins checks, because the result was just created.
        /// Text fields use the same regex group names as the Document Intelligence fields, so one
        /// replace configuration serves both routes. Amounts and quantities arrive typed and are
        /// copied unchanged.
        /// </summary>
        private void MapAiInvoiceDataToResult(AiInvoiceData data)
        {
            _parsedPdfResult.DocumentType = data.DocumentType;
            // A type such as a receipt sends the document to manual processing, but DocumentType
            // is still recorded and the remaining fields are still mapped. A blank type counts as
            // bookable.
            if (IsNonBookableDocumentType(data.DocumentType))
            {
                _parsedPdfResult.ToManualProcessing = true;
                _parsedPdfResult.ManualProcessingReason = Resource.NonBookableDocumentMovedToManual;
            }

            _parsedPdfResult.SupplierInvoiceNumber = ApplyRegexReplace("SupplierInvoiceNumber", data.SupplierInvoiceNumber);
            _parsedPdfResult.Subject = ApplyRegexReplace("Subject", data.Subject);
            // Regex rules run first and parentheses are removed afterwards, so "(EUR)" ends up as
            // "EUR".
            _parsedPdfResult.Currency = CleanCurrency(ApplyRegexReplace("Currency", data.Currency));
            // A blank credit mode becomes null instead of whatever the regex step would return, so
            // later checks can treat it as absent.
            _parsedPdfResult.CreditMode = string.IsNullOrWhiteSpace(data.CreditMode) ? null : ApplyRegexReplace("CreditMode", data.CreditMode);
            _parsedPdfResult.PaymentTerms = ApplyRegexReplace("PaymentTerms", data.PaymentTerms);
            _parsedPdfResult.PaymentMethod = ApplyRegexReplace("PaymentMethod", data.PaymentMethod);
            _parsedPdfResult.PaymentIdentifier = ApplyRegexReplace("PaymentIdentifier", data.PaymentIdentifier);
            _parsedPdfResult.ForwardInvoiceTo = ApplyRegexReplace("ForwardInvoiceTo", data.ForwardInvoiceTo);
            _parsedPdfResult.ForwardCustomerReference = ApplyRegexReplace("ForwardCustomerReference", data.ForwardCustomerReference);
            _parsedPdfResult.InvoiceDate = ParseAiDate("InvoiceDate", data.InvoiceDate);
            _parsedPdfResult.PaymentDueDate = ParseAiDate("PaymentDueDate", data.PaymentDueDate);
            _parsedPdfResult.DeliveryDate = ParseAiDate("DeliveryDate", data.DeliveryDate);

            _parsedPdfResult.ExpectedTotalBeforeVat = data.ExpectedTotalBeforeVat;
            _parsedPdfResult.VatAmount = data.VatAmount;
            _parsedPdfResult.ExpectedTotal = data.ExpectedTotal;
            _parsedPdfResult.Discount = data.Discount;

            _parsedPdfResult.ShippingCost = data.ShippingCost;
            _parsedPdfResult.ShippingCostQuantity = data.ShippingCostQuantity;
            _parsedPdfResult.ShippingCostText = data.ShippingCostText;
            _parsedPdfResult.MarketingCost = data.MarketingCost;
            _parsedPdfResult.MarketingCostQuantity = data.MarketingCostQuantity;
            _parsedPdfResult.MarketingCostText = data.MarketingCostText;
            _parsedPdfResult.EnvironmentalFee = data.EnvironmentalFee;
            _parsedPdfResult.EnvironmentalFeeQuantity = data.EnvironmentalFeeQuantity;
            _parsedPdfResult.EnvironmentalFeeText = data.EnvironmentalFeeText;
            _parsedPdfResult.ExpressFee = data.ExpressFee;
            _parsedPdfResult.ExpressFeeQuantity = data.ExpressFeeQuantity;
            _parsedPdfResult.ExpressFeeText = data.ExpressFeeText;
            _parsedPdfResult.AdditionalFee = data.AdditionalFee;

            // A null Lines collection is treated as an invoice without item lines.
            foreach (AiInvoiceLine aiItem in data.Lines ?? Enumerable.Empty<AiInvoiceLine>())
            {
                string description = ApplyRegexReplace("ItemDescription", aiItem.Description);
                string identifier = ApplyRegexReplace("ItemIdentifier", aiItem.Identifier);
                // A line with no identifier but a description and a non-zero amount uses its
                // description as identifier. A "Freight" line of 12.50 is kept this way, while a
                // null amount counts as 0 and the line is dropped.
                if (string.IsNullOrWhiteSpace(identifier) && !string.IsNullOrWhiteSpace(description) && aiItem.ItemAmount.GetValueOrDefault() != 0)
                    identifier = description;

                // Lines still without an identifier are skipped here, before NormalizeIdentifier,
                // so they are dropped rather than given the unknown-product identifier.
                if (string.IsNullOrWhiteSpace(identifier))
                    continue;

                ParsedItemResult parsedItem = new ParsedItemResult
                {
                    Identifier = NormalizeIdentifier(identifier),
                    Description = description,
                    Quantity = aiItem.Quantity,
                    UnitPrice = aiItem.UnitPrice,
                    NetPrice = aiItem.NetPrice,
                    ItemAmount = aiItem.ItemAmount,
                    SerialNumber = ApplyRegexReplace("ItemSerialNumber", aiItem.SerialNumber)
                };

                // The GTIN is regex-replaced under the "ItemEAN" group name used by the Document
                // Intelligence field, then upper-cased and passed through the identifier character
                // fix.
                if (!string.IsNullOrWhiteSpace(aiItem.GlobalTradeNumber))
                    parsedItem.GlobalTradeNumber = ProductsUtils.FixNotValidIdentifierChars(ApplyRegexReplace("ItemEAN", aiItem.GlobalTradeNumber).ToUpper());

                // The normalized identifier can still be empty when normalization empties the
                // value and no unknown-product identifier is configured.
                if (!string.IsNullOrEmpty(parsedItem.Identifier))
                    _parsedPdfResult.Items.Add(parsedItem);
            }
        }

        /// <summary>
        /// Maps an AI invoice result to a parsed result without network or file IO.
        /// </summary>
        internal ParsedPdfResult MapAiInvoiceDataForTest(AiInvoiceData data)
        {
            // Resets the result just as GetParsedPdfResult does. Initialize is still required,
            // because NormalizeIdentifier reads the step settings.
            _parsedPdfResult = new ParsedPdfResult();
            MapAiInvoiceDataToResult(data);
            return _parsedPdfResult;
        }

        /// <summary>
        /// Regex replacement runs on the raw string before parsing, so rules can reshape a date
        /// before the conversion sees it.
        /// </summary>
        private DateTimeOffset? ParseAiDate(string groupName, string value)
        {
            value = ApplyRegexReplace(groupName, value);
            if (string.IsNullOrWhiteSpace(value))
                return null;

            return NormalizeTwoDigitYear(value.GetDateTimeOffsetOrNull());
        }

        /// <summary>
        /// Null or empty values are returned as they are.
        /// </summary>
        private static string CleanCurrency(string value)
        {
            if (!string.IsNullOrEmpty(value))
                return value.Replace("(", string.Empty).Replace(")", string.Empty);
            return value;
        }

        /// <summary>
        /// A null or blank type returns false, so a document whose type was not detected stays on
        /// the normal booking path.
        /// </summary>
        private static bool IsNonBookableDocumentType(string documentType)
        {
            return !string.IsNullOrWhiteSpace(documentType)
                && !AiDocumentTypes.Is(documentType, "invoice")
                && !AiDocumentTypes.Is(documentType, "credit_note");
        }

        /// <summary>
        /// A new Document Intelligence extractor is created for each parse; Content receives the
        /// analyzed text of the PDF.
        /// </summary>
        private void ParseUsingAi(string pdfFile, Settings settings, int? numberOfPagesFromStart = null)
        {
            AzureAiDocumentIntelligenceFieldsExtractor extractor = new AzureAiDocumentIntelligenceFieldsExtractor();

            AnalyzeResult invoices = extractor.ExtractDataFromPdf(pdfFile, settings, numberOfPagesFromStart);
            _parsedPdfResult.Content = invoices.Content;
            ExtractData(invoices);
        }

        /// <summary>
        /// Walks every analyzed document. Because the header setters keep the first value, the
        /// first document that supplies a field wins, while item rows from all documents
        /// accumulate. The per-row discount, fee and shipping setters write into the header totals,
        /// not into the row.
        /// </summary>
        private void ExtractData(AnalyzeResult result)
        {
            foreach (AnalyzedDocument document in result.Documents)
            {
                ExtractAndSetField(document, "SupplierInvoiceNumber", SetSupplierInvoiceNumber);
                ExtractAndSetField(document, "SupplierInvoiceNumberPage2", SetSupplierInvoiceNumberPage2);
                ExtractAndSetField(document, "Subject", SetSubject);
                ExtractAndSetField(document, "Currency", SetCurrency);
                ExtractAndSetField(document, "InvoiceDate", SetSupplierInvoiceDate);
                ExtractAndSetField(document, "PaymentDueDate", SetSupplierDueDate);
                ExtractAndSetField(document, "DeliveryDate", SetDeliveryDate);
                ExtractAndSetField(document, "PaymentMethod", SetSupplierPaymentMethod);
                ExtractAndSetField(document, "PaymentTerms", SetSupplierPaymentTerms);
                ExtractAndSetField(document, "ExpectedTotal", SetSupplierExpectedTotal);
                ExtractAndSetField(document, "CreditMode", SetCreditMode);
                ExtractAndSetField(document, "VatAmount", SetVatAmount);
                ExtractAndSetField(document, "ExpectedTotalBeforeVat", SetSupplierExpectedTotalBeforeVat);
                // Header fields are set before the item loop, so row-level shipping adds onto it:
                // a header value of 10 plus rows of 5 and 3 gives 18.
                ExtractAndSetField(document, "ShippingCost", SetShippingCostDoNotAllowMultiple);
                ExtractAndSetField(document, "ShippingCostText", SetShippingCostText);
                ExtractAndSetField(document, "ShippingCostQuantity", SetShippingCostQuantity);
                ExtractAndSetField(document, "Discount", SetDiscountDoNotAllowMultiple);
                ExtractAndSetField(document, "MarketingCost", SetMarketingCost);
                ExtractAndSetField(document, "MarketingCostText", SetMarketingCostText);
                ExtractAndSetField(document, "MarketingCostQuantity", SetMarketingCostQuantity);
                ExtractAndSetField(document, "EnvironmentalFee", SetEnvironmentalFee);
                ExtractAndSetField(document, "EnvironmentalFeeText", SetEnvironmentalFeeText);
                ExtractAndSetField(document, "EnvironmentalFeeQuantity", SetEnvironmentalFeeQuantity);
                // Action<string> binds to the single-parameter overload, so the header additional
                // fee is parsed as one value and never split or summed.
                ExtractAndSetField(document, "AdditionalFee", SetAdditionalFee);
                ExtractAndSetField(document, "ExpressFee", SetExpressFee);
                ExtractAndSetField(document, "ExpressFeeText", SetExpressFeeText);
                ExtractAndSetField(document, "ExpressFeeQuantity", SetExpressFeeQuantity);
                ExtractAndSetField(document, "ForwardInvoiceTo", SetForwardInvoiceTo);
                ExtractAndSetField(document, "PaymentIdentifier", SetSupplierPaymentIdentifier);
                ExtractAndSetField(document, "ForwardCustomerReference", SetForwardCustomerReference);
                if (document.Fields.TryGetValue("InvoiceItems", out DocumentField invoiceItemsValue))
                {
                    if (invoiceItemsValue.FieldType == DocumentFieldType.List)
                    {
                        foreach (var itemValue in invoiceItemsValue.Value.AsList())
                        {
                            ParsedItemResult parsedItemResult = new ParsedItemResult();
                            // List entries that are not dictionaries are ignored without creating
                            // an item.
                            if (itemValue.FieldType == DocumentFieldType.Dictionary)
                            {
                                var itemFields = itemValue.Value.AsDictionary();
                                ExtractAndSetItemField(itemFields, parsedItemResult, "ItemIdentifier", SetParsedIdentifier);
                                ExtractAndSetItemField(itemFields, parsedItemResult, "ItemEAN", SetParsedGlobalTradeNumber);
                                ExtractAndSetItemField(itemFields, parsedItemResult, "ItemDescription", SetParsedDescription);
                                ExtractAndSetItemField(itemFields, parsedItemResult, "ItemQuantity", SetParsedQuantity);
                                ExtractAndSetItemField(itemFields, parsedItemResult, "ItemUnitPrice", SetParsedUnitPrice);
                                ExtractAndSetItemField(itemFields, parsedItemResult, "ItemNetPrice", SetParsedNetPrice);
                                ExtractAndSetItemField(itemFields, parsedItemResult, "ItemAmount", SetParsedItemAmount);
                                ExtractAndSetItemField(itemFields, parsedItemResult, "ItemSerialNumber", SetParsedItemSerialNumber);
                                ExtractAndSetItemField(itemFields, parsedItemResult, "ItemPurchaseInvoiceDiscount", SetDiscountAllowMultiple);
                                ExtractAndSetItemField(itemFields, parsedItemResult, "ItemPurchaseInvoiceFees", SetAdditionalFeeAllowMultiple);
                                ExtractAndSetItemField(itemFields, parsedItemResult, "ItemPurchaseInvoiceShippingCost", SetShippingCostAllowMultiple);
                                // The description fallback runs after all row fields are set, so
                                // it only applies when the row had no identifier field of its own.
                                if (string.IsNullOrWhiteSpace(parsedItemResult.Identifier) && !string.IsNullOrWhiteSpace(parsedItemResult.Description) && parsedItemResult.ItemAmount != 0)
                                    parsedItemResult.Identifier = NormalizeIdentifier(parsedItemResult.Description);

                                // Rows dropped here have already added their discount, fee and
                                // shipping values to the header totals above.
                                if (!string.IsNullOrEmpty(parsedItemResult.Identifier))
                                    _parsedPdfResult.Items.Add(parsedItemResult);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only String-typed fields count. Fields of other types are skipped, so amounts and dates
        /// are read only when delivered as strings and parsed by the setters.
        /// </summary>
        private static bool GetField(AnalyzedDocument document, string fieldName, out DocumentField field)
        {
            return document.Fields.TryGetValue(fieldName, out field) && field.FieldType == DocumentFieldType.String;
        }

        private void ExtractAndSetField(AnalyzedDocument document, string fieldName, Action<string> setFieldValue)
        {
            if (!GetField(document, fieldName, out DocumentField field))
                return;

            // The field name doubles as the regex group name, so replace rules are configured per
            // field.
            string fieldValue = HandleReplaceRegExIfNeeded(fieldName, field.Value.AsString());
            setFieldValue(fieldValue);
        }

        /// <summary>
        /// Row fields are looked up without the "Item" text, so "ItemUnitPrice" reads "UnitPrice"
        /// and "ItemPurchaseInvoiceFees" reads "PurchaseInvoiceFees". The regex lookup still uses
        /// the original name. Replace removes every occurrence of "Item", not only the prefix.
        /// </summary>
        private void ExtractAndSetItemField(IReadOnlyDictionary<string, DocumentField> itemFields, ParsedItemResult parsedItemResult, string fieldName, Action<ParsedItemResult, string> setFieldValue)
        {
            string originalFieldName = fieldName;
            fieldName = fieldName.Replace("Item", "");
            if (!itemFields.TryGetValue(fieldName, out DocumentField field) || field.FieldType != DocumentFieldType.String)
                return;

            string fieldValue = field.Value.AsString();
            fieldValue = HandleReplaceRegExIfNeeded(originalFieldName, fieldValue);
            setFieldValue(parsedItemResult, fieldValue);
        }

        /// <summary>
        /// Sums every part that parses, so with splitting on and ',' as separator, "10,00 5,00"
        /// yields 15.00. Parts that give null are skipped, and a row that already has a non-zero
        /// amount is left alone.
        /// </summary>
        private void SetParsedItemAmount(ParsedItemResult parsedItem, string values)
        {
            if (parsedItem.ItemAmount.GetValueOrDefault() != 0)
                return;

            foreach (var value in GetValues(values))
            {
                if (value.GetDecimalOrNull(_config.DecimalSeparator) is { } newValue)
                    parsedItem.ItemAmount = newValue + (parsedItem.ItemAmount ?? 0);
            }
        }

        private void SetParsedItemSerialNumber(ParsedItemResult parsedItem, string value)
        {
            if (!string.IsNullOrEmpty(parsedItem.SerialNumber))
                return;

            parsedItem.SerialNumber = value;
        }

        private void SetParsedNetPrice(ParsedItemResult parsedItem, string value)
        {
            if (parsedItem.NetPrice.GetValueOrDefault() != 0)
                return;
            // Not split: the whole string is parsed as one value, even when multi-value splitting
            // is enabled.
            parsedItem.NetPrice = value.GetDecimalOrNull(_config.DecimalSeparator);
        }

        private void SetShippingCostAllowMultiple(ParsedItemResult parsedItemResult, string values)
        {
            SetShippingCost(values, true);
        }

        private void SetShippingCostDoNotAllowMultiple(string values)
        {
            SetShippingCost(values);
        }

        /// <summary>
        /// Header calls set the value only while it is still zero or null, whereas row calls pass
        /// allowAddMultiple and always add onto the running total.
        /// </summary>
        private void SetShippingCost(string values, bool allowAddMultiple = false)
        {
            if (_parsedPdfResult.ShippingCost.GetValueOrDefault() != 0 && !allowAddMultiple)
                return;

            foreach (var value in GetValues(values))
            {
                if (value.GetDecimalOrNull(_config.DecimalSeparator) is { } newValue)
                    _parsedPdfResult.ShippingCost = newValue + (_parsedPdfResult.ShippingCost ?? 0);
            }
        }

        /// <summary>
        /// Works like SetShippingCost: the header discount is set once, while row discounts are
        /// added on top of it.
        /// </summary>
        private void SetDiscount(string values, bool allowAddMultiple = false)
        {
            if (_parsedPdfResult.Discount.GetValueOrDefault() != 0 && !allowAddMultiple)
                return;

            foreach (var value in GetValues(values))
            {
                if (value.GetDecimalOrNull(_config.DecimalSeparator) is { } newValue)
                    _parsedPdfResult.Discount = newValue + (_parsedPdfResult.Discount ?? 0);
            }
        }

        private void SetDiscountDoNotAllowMultiple(string values)
        {
            SetDiscount(values);
        }

        private void SetDiscountAllowMultiple(ParsedItemResult parsedItemResult, string values)
        {
            SetDiscount(values, true);
        }

        private void SetAdditionalFeeAllowMultiple(ParsedItemResult parsedItemResult, string values)
        {
            SetAdditionalFee(values, true);
        }

        /// <summary>
        /// Used only for row-level fees, which are always added. The header field goes through the
        /// single-parameter overload further down.
        /// </summary>
        private void SetAdditionalFee(string values, bool allowAddMultiple = false)
        {
            if (_parsedPdfResult.AdditionalFee.GetValueOrDefault() != 0 && !allowAddMultiple)
                return;

            foreach (var value in GetValues(values))
            {
                if (value.GetDecimalOrNull(_config.DecimalSeparator) is { } newValue)
                    _parsedPdfResult.AdditionalFee = newValue + (_parsedPdfResult.AdditionalFee ?? 0);
            }
        }

        /// <summary>
        /// The single-value fee setters never split their input, and they treat a stored 0 as
        /// unset, so a later document can replace it.
        /// </summary>
        private void SetEnvironmentalFee(string value)
        {
            if (_parsedPdfResult.EnvironmentalFee.GetValueOrDefault() != 0)
                return;

            _parsedPdfResult.EnvironmentalFee = value.GetDecimalOrNull(_config.DecimalSeparator, allowFormatExceptions: false);
        }

        private void SetEnvironmentalFeeQuantity(string value)
        {
            if (_parsedPdfResult.EnvironmentalFeeQuantity.GetValueOrDefault() != 0)
                return;

            _parsedPdfResult.EnvironmentalFeeQuantity = value.GetDecimalOrNull(_config.DecimalSeparator, allowFormatExceptions: false);
        }

        private void SetMarketingCostQuantity(string value)
        {
            if (_parsedPdfResult.MarketingCostQuantity.GetValueOrDefault() != 0)
                return;

            _parsedPdfResult.MarketingCostQuantity = value.GetDecimalOrNull(_config.DecimalSeparator, allowFormatExceptions: false);
        }

        private void SetShippingCostQuantity(string value)
        {
            if (_parsedPdfResult.ShippingCostQuantity.GetValueOrDefault() != 0)
                return;

            _parsedPdfResult.ShippingCostQuantity = value.GetDecimalOrNull(_config.DecimalSeparator, allowFormatExceptions: false);
        }

        private void SetExpressFeeQuantity(string value)
        {
            if (_parsedPdfResult.ExpressFeeQuantity.GetValueOrDefault() != 0)
                return;

            _parsedPdfResult.ExpressFeeQuantity = value.GetDecimalOrNull(_config.DecimalSeparator, allowFormatExceptions: false);
        }

        private void SetExpressFee(string value)
        {
            if (_parsedPdfResult.ExpressFee.GetValueOrDefault() != 0)
                return;

            _parsedPdfResult.ExpressFee = value.GetDecimalOrNull(_config.DecimalSeparator, allowFormatExceptions: false);
        }

        private void SetAdditionalFee(string value)
        {
            if (_parsedPdfResult.AdditionalFee.GetValueOrDefault() != 0)
                return;

            _parsedPdfResult.AdditionalFee = value.GetDecimalOrNull(_config.DecimalSeparator, allowFormatExceptions: false);
        }

        private void SetMarketingCost(string value)
        {
            if (_parsedPdfResult.MarketingCost.GetValueOrDefault() != 0)
                return;

            _parsedPdfResult.MarketingCost = value.GetDecimalOrNull(_config.DecimalSeparator, allowFormatExceptions: false);
        }

        private void SetForwardInvoiceTo(string value)
        {
            if (!string.IsNullOrWhiteSpace(_parsedPdfResult.ForwardInvoiceTo))
                return;

            _parsedPdfResult.ForwardInvoiceTo = value;
        }

        /// <summary>
        /// Sums the split parts in the same way as SetParsedItemAmount.
        /// </summary>
        private void SetParsedUnitPrice(ParsedItemResult parsedItem, string values)
        {
            if (parsedItem.UnitPrice.GetValueOrDefault() != 0)
                return;

            foreach (var value in GetValues(values))
            {
                if (value.GetDecimalOrNull(_config.DecimalSeparator) is { } newValue)
                    parsedItem.UnitPrice = newValue + (parsedItem.UnitPrice ?? 0);
            }
        }

        /// <summary>
        /// With splitting on, "12.50 3.00\n1.00" gives three parts. Splitting also breaks
        /// space-grouped thousands: "1 234,00" becomes "1" and "234,00", which the summing setters
        /// add up to 235.00. With splitting off, the whole string is one element.
        /// </summary>
        private string[] GetValues(string values)
        {
            if (_allowMultipleValuesSeperatedWithSpace)
                return values.Split(new char[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            return new string[] { values };
        }

        private void SetParsedQuantity(ParsedItemResult parsedItem, string value)
        {
            if (parsedItem.Quantity.GetValueOrDefault() != 0)
                return;

            // The value is trimmed with TrimDecimalCandidate before parsing and is never split.
            string candidate = value.TrimDecimalCandidate();
            parsedItem.Quantity = candidate.GetDecimalOrNull(_config.DecimalSeparator);
        }

        private void SetParsedDescription(ParsedItemResult parsedItem, string value)
        {
            if (!string.IsNullOrWhiteSpace(parsedItem.Description))
                return;

            parsedItem.Description = value;
        }

        private void SetParsedIdentifier(ParsedItemResult parsedItem, string value)
        {
            if (!string.IsNullOrWhiteSpace(parsedItem.Identifier))
                return;

            parsedItem.Identifier = NormalizeIdentifier(value);
        }

        /// <summary>
        /// Upper-cases the value and fixes its characters, then applies IdentifierFormat when both
        /// the format and the result are non-empty. With format "SUP-{0}", "ab12" becomes
        /// "SUP-AB12", if the character fix leaves it unchanged. Only an empty result falls back to
        /// the unknown-product identifier, which is not formatted and may itself be null. Both
        /// settings are read again on every call.
        /// </summary>
        private string NormalizeIdentifier(string value)
        {
            string unknowId = _activeSettings.GetParameterValue(DigitalInboxSettingsNames.UnknownProductIdentifier)?.ToUpper();
            string result = ProductsUtils.FixNotValidIdentifierChars(value?.ToUpper());
            string format = _settings.GetActiveStepParameterValue("IdentifierFormat");
            if (!string.IsNullOrEmpty(format) && !string.IsNullOrEmpty(result))
                result = ApplyIdentifierFormat(format, result);
            if (string.IsNullOrEmpty(result))
                result = unknowId;
            return result;
        }

        /// <summary>
        /// Applies the configured identifier template to the normalized identifier.
        /// string.Format performs single-pass replacement, so braces inside the
        /// identifier are inserted verbatim. A malformed template raises an
        /// InvalidOperationException that names the misconfigured parameter.
        /// </summary>
        private static string ApplyIdentifierFormat(string identifierFormat, string identifier)
        {
            try
            {
                return string.Format(identifierFormat, identifier);
            }
            catch (FormatException failure)
            {
                throw new InvalidOperationException(
                    string.Format(Resource.IdentifierFormatMisconfigured, DigitalInboxSettingsNames.IdentifierFormat, identifierFormat),
                    failure);
            }
        }

        private void SetParsedGlobalTradeNumber(ParsedItemResult parsedItem, string value)
        {
            if (!string.IsNullOrWhiteSpace(parsedItem.GlobalTradeNumber))
                return;

            // Normalized the same way as identifiers, but IdentifierFormat and the unknown-product
            // fallback are not applied.
            string globalTradeNumber = ProductsUtils.FixNotValidIdentifierChars(value?.ToUpper());
            parsedItem.GlobalTradeNumber = globalTradeNumber;
        }

        private string ApplyRegexReplace(string groupName, string value)
        {
            // Skipping null and empty values keeps Regex.Replace, which throws on null input, from
            // being called.
            if (!string.IsNullOrEmpty(value))
                return HandleReplaceRegExIfNeeded(groupName, value);

            return value;
        }

        /// <summary>
        /// Applies every rule whose group name matches, ignoring case, in list order, each rule
        /// working on the previous output. A null ReplaceValue deletes the match. Two rules, one
        /// removing "No." and one removing whitespace, turn "No. 12 34" into "1234". With no rule
        /// list configured, the capture is returned unchanged.
        /// </summary>
        private string HandleReplaceRegExIfNeeded(string groupName, string capture)
        {
            ObservableCollection<ReplaceRegularExpressionMeta> replaceList = _config.RegExReplaceAdditionalParameterInfo?.ReplaceRegularExpressionMetas;
            return replaceList != null 
                ? replaceList.Where(replaceRegEx => groupName.Equals(replaceRegEx.ApplyToRegExGroupName, StringComparison.InvariantCultureIgnoreCase))
                            .Aggregate(capture, (current, replaceRegEx) => Regex.Replace(current, replaceRegEx.RegExPattern, replaceRegEx.ReplaceValue ?? ""))
                : capture;
        }

        private void SetVatAmount(string value)
        {
            // Checks for null rather than zero, so a parsed 0 from an earlier document blocks
            // later values. It also uses the step's separator instead of _config's.
            if (_parsedPdfResult.VatAmount != null)
                return;

            _parsedPdfResult.VatAmount = value.GetDecimalOrNull(_activeSettings.DecimalSeparator, allowFormatExceptions: false);
        }

        private void SetSupplierPaymentIdentifier(string value)
        {
            if (!string.IsNullOrEmpty(_parsedPdfResult.PaymentIdentifier))
                return;

            _parsedPdfResult.PaymentIdentifier = value;
        }

        private void SetForwardCustomerReference(string value)
        {
            if (!string.IsNullOrEmpty(_parsedPdfResult.ForwardCustomerReference))
                return;

            _parsedPdfResult.ForwardCustomerReference = value;
        }

        private void SetSupplierDueDate(string value)
        {
            // The first document that yields a parsable date wins; an unparsable value leaves the
            // date null for later documents.
            if (_parsedPdfResult.PaymentDueDate.HasValue) return;
            _parsedPdfResult.PaymentDueDate = NormalizeTwoDigitYear(value.GetDateTimeOffsetOrNull());
        }

        private void SetSupplierInvoiceDate(string value)
        {
            if (_parsedPdfResult.InvoiceDate.HasValue)
                return;
            _parsedPdfResult.InvoiceDate = NormalizeTwoDigitYear(value.GetDateTimeOffsetOrNull());
        }

        private void SetSupplierPaymentMethod(string value)
        {
            if (!string.IsNullOrEmpty(_parsedPdfResult.PaymentMethod))
                return;

            _parsedPdfResult.PaymentMethod = value;
        }

        private void SetSupplierPaymentTerms(string value)
        {
            if (!string.IsNullOrEmpty(_parsedPdfResult.PaymentTerms))
                return;

            _parsedPdfResult.PaymentTerms = value;
        }

        private void SetDeliveryDate(string value)
        {
            if (_parsedPdfResult.DeliveryDate.HasValue) return;
            _parsedPdfResult.DeliveryDate = NormalizeTwoDigitYear(value.GetDateTimeOffsetOrNull());
        }

        private static DateTimeOffset? NormalizeTwoDigitYear(DateTimeOffset? date)
        {
            // A parsed year below 100 is moved into this century, so year 24 becomes 2024, while
            // years of 100 or later are untouched.
            if (date is { } d && d.Year < 100)
                return d.AddYears(2000);
            return date;
        }

        private void SetSupplierExpectedTotal(string value)
        {
            // Null means unset here, so a total of 0 from an earlier document is kept.
            if (_parsedPdfResult.ExpectedTotal != null)
                return;

            _parsedPdfResult.ExpectedTotal = value.GetDecimalOrNull(_activeSettings.DecimalSeparator);
        }

        private void SetCreditMode(string value)
        {
            // Checks null rather than empty, so an empty string from an earlier document blocks
            // later values.
            if (_parsedPdfResult.CreditMode != null)
                return;

            _parsedPdfResult.CreditMode = value;
        }

        private void SetSupplierExpectedTotalBeforeVat(string value)
        {
            if (_parsedPdfResult.ExpectedTotalBeforeVat != null)
                return;

            _parsedPdfResult.ExpectedTotalBeforeVat = value.GetDecimalOrNull(_activeSettings.DecimalSeparator);
        }

        /// <summary>
        /// Empty-string checks here and below let an empty value from one document be replaced by
        /// the next one.
        /// </summary>
        private void SetSupplierInvoiceNumber(string value)
        {
            if (!string.IsNullOrEmpty(_parsedPdfResult.SupplierInvoiceNumber))
                return;

            _parsedPdfResult.SupplierInvoiceNumber = value;
        }

        private void SetMarketingCostText(string value)
        {
            if (!string.IsNullOrEmpty(_parsedPdfResult.MarketingCostText))
                return;

            _parsedPdfResult.MarketingCostText = value;
        }

        private void SetShippingCostText(string value)
        {
            if (!string.IsNullOrEmpty(_parsedPdfResult.ShippingCostText))
                return;

            _parsedPdfResult.ShippingCostText = value;
        }

        private void SetEnvironmentalFeeText(string value)
        {
            if (!string.IsNullOrEmpty(_parsedPdfResult.EnvironmentalFeeText))
                return;

            _parsedPdfResult.EnvironmentalFeeText = value;
        }

        private void SetExpressFeeText(string value)
        {
            if (!string.IsNullOrEmpty(_parsedPdfResult.ExpressFeeText))
                return;

            _parsedPdfResult.ExpressFeeText = value;
        }

        private void SetSupplierInvoiceNumberPage2(string value)
        {
            // Kept apart from SupplierInvoiceNumber; neither setter looks at the other's value.
            if (!string.IsNullOrEmpty(_parsedPdfResult.SupplierInvoiceNumberPage2))
                return;

            _parsedPdfResult.SupplierInvoiceNumberPage2 = value;
        }

        private void SetSubject(string value)
        {
            if (!string.IsNullOrEmpty(_parsedPdfResult.Subject))
                return;

            _parsedPdfResult.Subject = value;
        }

        private void SetCurrency(string value)
        {
            if (!string.IsNullOrEmpty(_parsedPdfResult.Currency))
                return;

            // Parentheses are removed in the same way as CleanCurrency does on the AI route.
            _parsedPdfResult.Currency = value.Replace("(", string.Empty).Replace(")", string.Empty);
        }
    }
}
