/*
 * Builds an invoice from a parsed PDF and an already resolved customer, then creates and reserves
 * it through the invoice API. CreateInvoice first loads reference data: the non-deleted financial
 * accounts and the customer's debtor preferences. It then picks a foreign currency and rate from
 * those preferences and collects an ordered list of model updates: currency, invoice header,
 * customer data, one item per parsed line, and an environmental-fee line. Line products are
 * fetched once in bulk into a dictionary that the per-line resolution reads, so that lookup must
 * finish before items are added. Each line is normalized in place, priced with VAT and passed
 * through the discount calculation service. Failures while building the updates are logged on the
 * processing message and give null, while a missing exchange rate or a failed create throws.
 */
using Qualara.Core.Common;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Paging.Util;
using Qualara.Core.Util.Calculation;
using Qualara.Communication.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Accounting.Web.ServiceClients;
using System;
using System.Collections.Generic;
using System.Linq;
using BankPaymentKind = Qualara.Financial.Web.ServiceClients.BankPaymentKind;
using CurrencyInfo = Qualara.Financial.Web.ServiceClients.CurrencyInfo;
using FikNumber = Qualara.Financial.Web.ServiceClients.FikNumber;

namespace Qualara.SyncTool.Actions.DigitalInboxAction
{
    /// <summary>
    /// Holds the state for one message: reference data and products are stored in fields during
    /// CreateInvoice and read by the later steps, and the parsed result's items are changed in
    /// place.
    /// </summary>
    public class InvoiceFactory
    {
        readonly IInvoiceApiServiceClient _invoiceApiServiceClient;
        readonly IProductApiServiceClient _productApiServiceClient;
        readonly IVatTypeApiServiceClient _vatTypeClient;
        readonly IFinancialAccountApiServiceClient _financialAccountClient;

        /// <summary>
        /// Taken from the processing message. Its PaymentDueDate and its line items are overwritten
        /// while the updates are built.
        /// </summary>
        readonly ParsedPdfResult _parsedPdfResult;
        /// <summary>
        /// Non-deleted accounts keyed by account number; filled by FetchFinancialAccounts and read
        /// by GetAccountByNumber for each line's sales account.
        /// </summary>
        Dictionary<int, FinancialAccount> _financialAccounts;
        readonly CustomerProvider _customerProvider;
        readonly IncomingEmailMessage _incomingEmailMessage;
        /// <summary>
        /// Products found for the parsed lines and the configured identifiers, keyed by identifier
        /// ignoring case; set in GetModelUpdates just before AddItems reads it through
        /// ResolveProduct.
        /// </summary>
        Dictionary<string, Product> _products;
        readonly IDebtorCategoryApiServiceClient _debtorCategoryClient;
        readonly IDiscountCalculationApiServiceClient _discountCalculationApiServiceClient;
        readonly ICurrencyApiServiceClient _currencyApiServiceClient;
        readonly ICurrencyConvertApiServiceClient _currencyConvertApiServiceClient;
        /// <summary>
        /// May stay null when the customer has no preferences; payment term, VAT exemption,
        /// currency and debtor category are then left out.
        /// </summary>
        DebtorCategoryPreferences _debtorCategoryPreferences;
        /// <summary>
        /// Null when the preferences name no currency, the lookup fails, or the currency is the
        /// default one.
        /// </summary>
        CurrencyInfo _currencyInfo;
        readonly Common.Model _model;
        readonly ProcessingMessageInfo _processingMessageInfo;
        readonly IIncomingEmailMessageApiServiceClient _incomingEmailMessageApiServiceClient;


        /// <summary>
        /// Only resolves the service clients and keeps the inputs; no remote call is made until
        /// CreateInvoice.
        /// </summary>
        public InvoiceFactory(IAppContainer appContainer, ProcessingMessageInfo processingMessageInfo,
            CustomerProvider customerProvider, IncomingEmailMessage incomingEmailMessage, Common.Model model)
        {
            _invoiceApiServiceClient = appContainer.Resolve<IInvoiceApiServiceClient>();
            _productApiServiceClient = appContainer.Resolve<IProductApiServiceClient>();
            _vatTypeClient = appContainer.Resolve<IVatTypeApiServiceClient>();
            _financialAccountClient = appContainer.Resolve<IFinancialAccountApiServiceClient>();
            _debtorCategoryClient = appContainer.Resolve<IDebtorCategoryApiServiceClient>();
            _discountCalculationApiServiceClient = appContainer.Resolve<IDiscountCalculationApiServiceClient>();
            _currencyApiServiceClient = appContainer.Resolve<ICurrencyApiServiceClient>();
            _currencyConvertApiServiceClient = appContainer.Resolve<ICurrencyConvertApiServiceClient>();
            _incomingEmailMessageApiServiceClient = appContainer.Resolve<IIncomingEmailMessageApiServiceClient>();
            _processingMessageInfo = processingMessageInfo;
            _parsedPdfResult = _processingMessageInfo.ParsedPdfResult;
            _customerProvider = customerProvider;
            _incomingEmailMessage = incomingEmailMessage;
            _model = model;
        }
        /// <summary>
        /// Returns the new invoice id, or null when building the updates threw; in that case the
        /// exception text is appended to the processing log instead of reaching the caller.
        /// </summary>
        public int? CreateInvoice()
        {
            // Must run first: the currency lookup, the payment term and the VAT exemption all read
            // the preferences it stores, and item lines need the account dictionary.
            FetchReferenceData();
            _currencyInfo = ResolveCurrencyFromPreferences();

            var modelUpdates = new List<IModelUpdateContract<InvoiceModificationContext>>();
            // The currency update is placed first, ahead of the header, customer and item updates.
            if (_currencyInfo != null)
            {
                modelUpdates.Add(new ChangeInvoiceCurrencyModelUpdate { Currency = _currencyInfo });
            }
            // Only the building of updates is guarded; an exception from loading reference data or
            // resolving the currency, such as a missing exchange rate, reaches the caller.
            try
            {
                GetModelUpdates(modelUpdates);
            }
            catch (Exception ex)
            {
                _processingMessageInfo.AppendToLogInfo(ex.ToString());
                return null;
            }

            var response = _invoiceApiServiceClient.CreateInvoiceAndReserve(new CreateInvoiceAndReserveCommand
            {
                OrganizationalUnitId = Optional.ToOptional(_incomingEmailMessage.OrganizationalUnitId),
                ModelUpdates = modelUpdates
            });
            // Unlike failures while building updates, a failed create is thrown rather than
            // logged.
            if (response.IsFailed)
                throw new Exception($"Could not create purchase invoice {response.Error.Message}");
            return response.UnwrapValue().Invoice.InvoiceId;

        }

        /// <summary>
        /// Appends the header update, then customer data, then loads products and appends the
        /// items, in that order.
        /// </summary>
        void GetModelUpdates(List<IModelUpdateContract<InvoiceModificationContext>> modelUpdates)
        {
            // A missing invoice date gives a null Optional, so no date is sent.
            var invoiceDateOptional = _parsedPdfResult.InvoiceDate.HasValue ? new Optional<DateTimeOffset?> { Value = _parsedPdfResult.InvoiceDate } : null;
            // A default due date is derived from the payment term only when the PDF has an invoice
            // date but no due date; the result can still be null.
            if (!_parsedPdfResult.PaymentDueDate.HasValue && _parsedPdfResult.InvoiceDate.HasValue)
            {
               _parsedPdfResult.PaymentDueDate = GetDefaultInvoicePaymentDueDate(_parsedPdfResult.InvoiceDate.Value);
            }

            var forwardToInvoiceSubject = _model.Settings.GetActiveStepParameterValue("ForwardToInvoiceSubject");

            var paymentKind = string.IsNullOrEmpty(_parsedPdfResult.PaymentIdentifier)
                ? BankPaymentKind.None
                : BankPaymentKind.FIK;

            var paymentInfo = new FikNumber();
            var parsed = FikPaymentIdentifierParser.Parse(_parsedPdfResult.PaymentIdentifier);

            if (parsed != null && paymentKind == BankPaymentKind.FIK)
            {
                paymentInfo.FikCode = parsed.FikCode;
                paymentInfo.IdentificationNumber = parsed.IdentificationNumber;
                paymentInfo.CreditorNumber = parsed.CreditorNumber;
            }
            // The step parameter wins and the PDF subject is used only when the parameter is null;
            // the PDF subject still goes to RequisitionNumber either way.
            forwardToInvoiceSubject ??= _parsedPdfResult.Subject;

            // IsExemptVat and PaymentTerm are set only when preferences exist; otherwise they stay
            // null.
            var paymentTerm = _debtorCategoryPreferences?.PaymentTerm;
            var changeModelUpdate = new ChangeInvoiceModelUpdate
            {
                InvoiceDate = invoiceDateOptional,
                RequisitionNumber = Optional.ToOptionalIfNotEmpty(_parsedPdfResult.Subject),
                CustomerReferenceNumber = Optional.ToOptionalIfNotEmpty(_parsedPdfResult.ForwardCustomerReference),
                Subject = Optional.ToOptionalIfNotEmpty(forwardToInvoiceSubject),
                OrganizationalUnitId = Optional.ToOptional(_incomingEmailMessage.OrganizationalUnitId),
                IsExemptVat = _debtorCategoryPreferences != null ? Optional.New(_debtorCategoryPreferences.ExemptVat) : null,
                PaymentTerm = paymentTerm != null
                        ? Optional.New(new PaymentTermInfo
                        {
                            Identifier = paymentTerm.Identifier,
                            IsRunningMonth = paymentTerm.IsRunningMonth,
                            PaymentDueDays = paymentTerm.PaymentDueDays
                        })
                        : null
            };

            modelUpdates.Add(changeModelUpdate);
            var customer = _customerProvider.Customer;
            // FullName prefers the organization name; otherwise first and last name are joined
            // with a space, so a person with only a first name gets a trailing space and a
            // customer with neither gets a single space.
            var customerDescriptor = new SalesActorDescriptor
            {
                ActorId = customer.Id,
                Identification = _customerProvider.CustomerIdentifier,
                FullName = (customer.OrganizationFieldset?.OrganizationName.NullIfEmpty())
                            ?? ((customer.PersonFieldset?.FirstName.NullIfEmpty()) + " " + (customer.PersonFieldset?.LastName.NullIfEmpty())),
                OrganizationIdentifier = customer.OrganizationFieldset?.OrganizationalIdentifier
            };
            // Only the first address, email and phone are used; with no address the descriptor is
            // null.
            var firstAddress = customer.Addresses.FirstOrDefault();
            var addressDescriptor = firstAddress != null ? new AddressDescriptor
            {
                AddressLine1 = firstAddress.AddressLine1,
                AddressLine2 = firstAddress.AddressLine2,
                Country = firstAddress.Country,
                PostalCode = firstAddress.PostalCode,
                PostalDistrict = firstAddress.PostalDistrict
            } : null;
            var firstEmail = customer.Emails.FirstOrDefault();

            modelUpdates.Add(new SetInvoiceCustomerDataModelUpdate
            {
                CustomerDescriptor = Optional.ToOptional(customerDescriptor),
                Address = Optional.ToOptional(addressDescriptor),
                Email = firstEmail?.Email?.Address.ToOptionalIfNotEmpty(),
                OrganizationIdentifier = customer.OrganizationFieldset?.OrganizationalIdentifier.ToOptional(),
                OrganizationName = customer.OrganizationFieldset?.OrganizationName.ToOptionalIfNotEmpty(),
                Phone = customer.Phones.FirstOrDefault()?.Phone?.Number.ToOptionalIfNotEmpty(),
                FirstName = customer.PersonFieldset?.FirstName.ToOptionalIfNotEmpty(),
                LastName = customer.PersonFieldset?.LastName.ToOptionalIfNotEmpty()
            });
            // Only ParsedItemResult lines take part in the bulk product lookup.
            var invoiceItems = _parsedPdfResult.Items.OfType<ParsedItemResult>().ToList();
            _products = GetProducts(invoiceItems);
            AddItems(modelUpdates);
        }

        /// <summary>
        /// Returns null when there is no customer id or the preferences hold no payment term.
        /// </summary>
        DateTimeOffset? GetDefaultInvoicePaymentDueDate(DateTimeOffset invoiceDate)
        {
            var customerId = _customerProvider?.Customer?.Id;
            if (!customerId.HasValue) return null;

            var paymentTerm = _debtorCategoryPreferences?.PaymentTerm;
            if (paymentTerm == null) return null;

            return GetDateBasedOnPaymentTerm(invoiceDate, paymentTerm.PaymentDueDays, paymentTerm.IsRunningMonth);
        }

        /// <summary>
        /// Running month first moves to the last day of the base date's month, then due days are
        /// added: a base date on the 10th of a 31-day month becomes the 31st, and 14 due days give
        /// the 14th of the following month.
        /// </summary>
        public DateTimeOffset GetDateBasedOnPaymentTerm(DateTimeOffset baseDate, int paymentDueDays, bool isRunningMonth)
        {
            var date = baseDate;
            if (isRunningMonth)
                date = new DateTime(date.AddMonths(1).Year, date.AddMonths(1).Month, 1).AddDays(-1);

            // Zero or negative due days leave the date unchanged.
            if (paymentDueDays > 0)
                date = date.AddDays(paymentDueDays);
            return date;
        }

        void FetchReferenceData()
        {
            FetchFinancialAccounts();

            // GetValueOrDefault turns missing preferences into null; the customer itself must be
            // set, as its Id is read without a null check.
            _debtorCategoryPreferences = _debtorCategoryClient
                .GetActorDebtorPreferences(new GetActorDebtorPreferencesRequest
                {
                    ActorId = _customerProvider.Customer.Id,
                    OrganizationalUnitId = Optional.New(_incomingEmailMessage.OrganizationalUnitId)
                })
                .UnwrapValue()
                .GetValueOrDefault();
        }

        CurrencyInfo ResolveCurrencyFromPreferences()
        {
            var currencyId = _debtorCategoryPreferences?.CurrencyId;
            if (!currencyId.HasValue)
                return null;

            var currencyResult = _currencyApiServiceClient
                .GetCurrency(new GetCurrencyRequest { Id = currencyId.Value })
                .UnwrapValue();

            // A failed currency lookup is treated like having no currency, not as an error.
            if (currencyResult.ResultCode != GetResultCode.Success)
                return null;

            var currency = currencyResult.UnwrapValue();
            if (currency.IsDefault)
                return null;

            // The rate is taken for the invoice date, or the current UTC time when the PDF has
            // none.
            var dateValue = _parsedPdfResult.InvoiceDate ?? DateTimeOffset.UtcNow;

            var rateResult = _currencyConvertApiServiceClient.GetExchangeRateForDate(
                new GetExchangeRateForDateRequest { ForeignCurrencyId = currency.Id, Date = dateValue }).UnwrapValue();

            // A missing rate throws with the currency name and date; this happens before the
            // guarded section of CreateInvoice, so it is not caught there.
            if (rateResult.ResultCode != GetResultCode.Success)
            {
                throw new InvalidOperationException(string.Format(Resource.NoExchangeRateDefined, currency.DisplayName, dateValue));
            }

            var exchangeRate = rateResult.UnwrapValue();

            return new CurrencyInfo
            {
                CurrencyId = currency.Id,
                Rate = exchangeRate.Rate
            };
        }
        /// <summary>
        /// Deleted accounts are dropped before ToDictionary, which throws if two remaining accounts
        /// share a number.
        /// </summary>
        void FetchFinancialAccounts()
            => _financialAccounts = _financialAccountClient.GetFinancialAccounts(new GetFinancialAccountsRequest
            {
                OrganizationalUnitId = Optional.New(_incomingEmailMessage.OrganizationalUnitId)
            })
                .UnwrapValues()
                .Where(fa => !fa.IsDeleted).ToDictionary(fa => fa.Number, fa => fa);

        Dictionary<string, Product> GetProducts(IList<ParsedItemResult> parsedItems)
        {
            // Identifiers and trade numbers are upper-cased and merged without duplicates. The
            // configured fee and cost products and the product for lines without one are then
            // added, so they resolve even when no parsed line names them.
            var productBarCodes = parsedItems.Where(pa => !string.IsNullOrWhiteSpace(pa.Identifier)).Select(pi => pi.Identifier.ToUpper()).ToList();
            var productGlobalTradeNumbers = parsedItems.Where(pa => !string.IsNullOrWhiteSpace(pa.GlobalTradeNumber)).Select(pi => pi.GlobalTradeNumber.ToUpper()).ToList();
            productBarCodes = productBarCodes.Union(productGlobalTradeNumbers).ToList();
            var syncSettings = _model.Settings;
            var settingNames = new[] {
            syncSettings.GetActiveStepParameterValue("EnvironmentalFeeProductIdentifier"),
            syncSettings.GetActiveStepParameterValue("MarketingCostProductIdentifier"),
            syncSettings.GetActiveStepParameterValue("ShippingCostProductIdentifier"),
            syncSettings.GetActiveStepParameterValue("ExpressFeeProductIdentifier"),
            EmptyProductIdentifier()
            }.WhereNotNullOrEmpty();
            productBarCodes.AddRange(settingNames);

            // The product service is not called when there is nothing to look up, which only
            // happens with no identified lines and no configured products.
            if (!productBarCodes.Any()) return [];

            // The case-insensitive dictionary lets lookups with the PDF's own spelling match the
            // upper-cased barcodes sent.
            return GetProductPageEntries()
                .ToDistinctList(ppe => ppe.Product)
                .ToDictionary(prod => prod.Identifier, prod => prod, StringComparer.OrdinalIgnoreCase);

            // Local function capturing productBarCodes; each page request sends the whole barcode
            // list with that page's count and offset.
            IEnumerable<ProductPageEntry> GetProductPageEntries()
                => EntityByPageRetriever.GetByPages(
                    pageArgs => new GetProductPageRequest
                    {
                        BarCodes = productBarCodes.ToOptionalIList(),
                        Count = pageArgs.Count,
                        Offset = pageArgs.Offset
                    },
                    r => _productApiServiceClient.GetProductPage(r).UnwrapValue());
        }

        /// <summary>
        /// Numbering starts at 1 and follows item order.
        /// </summary>
        void AddItems(List<IModelUpdateContract<InvoiceModificationContext>> modelUpdates)
        {
            var lineNo = 1;
            // AddAndFulfillItem returns true on every path that doesn't throw, so each item,
            // skipped empty ones included, takes a line number; the filter runs lazily inside the
            // loop, so items are added in order.
            foreach (var invoiceItem in _parsedPdfResult.Items.Where(invoiceItem =>
                         AddAndFulfillItem(modelUpdates, invoiceItem, lineNo)))
            {
                lineNo++;
            }

            // The fee line is added after the parsed lines, on the configured environmental fee
            // product, whenever the PDF has a fee value.
            if (_parsedPdfResult.EnvironmentalFee.HasValue)
            {
                AddAsItemLine(_model.Settings.GetActiveStepParameterValue("EnvironmentalFeeProductIdentifier"),
                    _parsedPdfResult.EnvironmentalFeeText,
                    _parsedPdfResult.EnvironmentalFeeQuantity, 
                    _parsedPdfResult.EnvironmentalFee.GetValueOrDefault(),
                    modelUpdates);
            }
        }

        /// <summary>
        /// Wraps a stand-alone amount as a parsed line so it goes through the same product, VAT and
        /// discount handling as the other lines.
        /// </summary>
        void AddAsItemLine(string productIdentifier, string text, decimal? quantity, decimal value, List<IModelUpdateContract<InvoiceModificationContext>> modelUpdates)
        {
            // A missing quantity counts as one unit.
            var amount = quantity.GetValueOrDefault(1.0M);
            // The comparison with a null quantity is false, so the sign only flips for a negative
            // value with a positive quantity: value -50 and quantity 2 give quantity -2 and amount
            // 50, which normalization turns into amount -50 and net price 25.
            var sign = value < 0 && quantity > 0 ? -1 : 1;
            var parsedPdfEnvironmentalFee = new ParsedItemResult()
            {
                Quantity = amount * sign,
                Identifier = productIdentifier,
                Description = text,
                ItemAmount = value * sign
            };
            // Numbered right after the parsed lines, which take 1 to Items.Count; the returned
            // flag is not needed here.
            AddAndFulfillItem(modelUpdates, parsedPdfEnvironmentalFee, _parsedPdfResult.Items.Count + 1);
        }

        /// <summary>
        /// Adds one CreateInvoiceItemModelUpdate; every failure throws, and CreateInvoice catches
        /// it and gives up on the whole invoice.
        /// </summary>
        bool AddAndFulfillItem(List<IModelUpdateContract<InvoiceModificationContext>> modelUpdates, ItemResult invoiceItem, int lineNo)
        {
            var parsedInvoiceItem = invoiceItem as ParsedItemResult;
            // Only lines with no description and no amount, net or unit price are skipped. A line
            // with text but no product identifier still goes on, on the step's product for such lines.
            if (IsItemEmpty(invoiceItem, parsedInvoiceItem))
            {
                // Skip empty items without error
                return true;
            }

            // Lines without an identifier or trade number take the step's product for lines
            // without a product; without one, CreateInvoice logs the failure and gives up.
            var productResolved = parsedInvoiceItem != null ? ResolveProduct(parsedInvoiceItem) : null;
            var productInfo = _productApiServiceClient.GetProductInfo(
                new GetProductInfoRequest { Id = productResolved.Id, OrganizationUnitId = Optional.ToOptional(_incomingEmailMessage.OrganizationalUnitId) })
                    .UnwrapGetResultValue();

            var inventoryData = GetInventoryData(invoiceItem, productResolved, productInfo);

            // The sales account must be among the non-deleted accounts, or GetAccountByNumber
            // throws.
            var salesAccount = GetAccountByNumber(productInfo.SalesAccountNumber);
            // The VAT type is used only when the PDF states a VAT amount; otherwise the line is
            // priced with a factor of 1.
            var vatTypeId = _parsedPdfResult.VatAmount != null ? salesAccount?.VatTypeId : null;

            var vatType = vatTypeId != null ? _vatTypeClient.GetVatType(new GetVatTypeRequest { Id = vatTypeId.Value })
                    .UnwrapGetResultValue() : null;

            var financialData = new SalesItemFinancialData
            {
                SaleFinancialAccountNumber = productInfo.SalesAccountNumber,
                DiscountAccountNumber = productInfo.DiscountAccountNumber,
                VatAccountNumber = vatType?.Account?.Number,
                VatRate = vatType?.Rate,
            };

            if (parsedInvoiceItem == null) throw new Exception("parsedInvoiceItem == null");
            // Normalization must run before quantity and price are read, since it fills them from
            // the line amount.
            AutoFulfillParsedItem(parsedInvoiceItem);
            var quantity = parsedInvoiceItem.Quantity.GetValueOrDefault();
            // A zero unit price counts as missing and aborts the whole invoice.
            var unitInvoicePrice = parsedInvoiceItem.UnitPrice == null || parsedInvoiceItem.UnitPrice.Value == 0.0M ? (decimal?)null : parsedInvoiceItem.UnitPrice.Value;
            if (unitInvoicePrice == null)
                throw new Exception("Could not resolve sales price from parsed pdf");

            // Line total including VAT, rounded: unit price 100, quantity 2 and a 25% rate give
            // 100 * 2 * 1.25 = 250.
            var unitSaleCalculatedPrice = unitInvoicePrice.GetValueOrDefault() * quantity;
            var vatRatePercantage = vatType != null && vatType.Rate != null ? (1.0M + ((decimal)vatType.Rate) / 100.0M) : 1.0M;
            unitSaleCalculatedPrice *= vatRatePercantage;
            unitSaleCalculatedPrice = unitSaleCalculatedPrice.GetRoundedMoneyAmount();
            // The discount service gets absolute quantity and amount; the sign puts credit lines
            // back to negative afterwards.
            var sign = Math.Sign(quantity);
            var request = new GetDiscountCalculationRequest
            {
                CalculationDate = DateTimeOffset.Now,
                CalculationLines = new[]
                {
                    new DiscountCalculationLine
                    {
                        Quantity = Math.Abs(quantity),
                        Amount = Math.Abs(unitSaleCalculatedPrice).GetRoundedMoneyAmount(),
                        DiscountProductInfo = new DiscountProductInfo
                        {
                            ProductId = productInfo.Id
                        },
                        ExcludedAutomaticDiscountIds = Array.Empty<int>(),
                        IncludedManualDiscountIds = Array.Empty<int>(),
                        IsIntervalPrice = false,
                        SkipIndividualLineCalculation = Optional.ToOptional(false)
                    }
                },
                ActorId = Optional.ToOptional(_customerProvider.Customer.Id),
                DebtorCategorySystemName = _debtorCategoryPreferences?.DebtorCategory?.SystemName?.ToOptionalIfNotEmpty(),
                ActorGroupIds = Array.Empty<int>()
            };

            var discountResponse = _discountCalculationApiServiceClient.GetDiscountCalculation(request);
            // Null when the service returns no lines; the value and manual discount below then
            // become null, and the ?? turns that into 0.
            var totalDiscount =
                discountResponse.UnwrapValue().Lines.FirstOrDefault()?.CalculatedAmount*(decimal)sign;

            // What is left after the calculated discount. It is given the line's sign again and
            // stored as the manual discount amount, not as a calculated discount, together with
            // the PDF's own discount on the line (unit price less net price, with VAT as the price).
            var salesValue = unitSaleCalculatedPrice - totalDiscount;

            var manualDiscountAmount = salesValue * (decimal)sign;
            // With unit price 40, net price 30, quantity 3 and 25% VAT, the line total is 150 and
            // Price is 50, and the PDF part of the manual discount is 10 * 3 * 1.25 = 37.50.
            modelUpdates.Add(new CreateInvoiceItemModelUpdate
            {
                Order = lineNo,
                Quantity = quantity,
                CalculatedDiscount = null,
                ManualDiscountAmount = (manualDiscountAmount ?? 0) + (parsedInvoiceItem.DiscountItemPrice * Math.Abs(quantity) * vatRatePercantage).GetRoundedMoneyAmount(),
                // A line of quantity 0 (no quantity and no amount) keeps its unit price.
                Price = (quantity != 0 ? unitSaleCalculatedPrice / quantity : unitInvoicePrice.Value * vatRatePercantage).GetRoundedMoneyAmount(),
                IsFinancialDataChangedManually = Optional.New(true),
                InventoryItemData = inventoryData,
                FinancialData = financialData,
            });
            return true;
        }

        /// <summary>
        /// Rules run in order and each sees the changes of the earlier ones; ordered comparisons
        /// with a null value are false, so those rules don't fire on missing values.
        /// </summary>
        void AutoFulfillParsedItem(ParsedItemResult parsedInvoiceItem)
        {
            const int reverse = -1;
            const int defaultQuantity = 1;

            // A negative unit price with no quantity is read as a credit of one unit: the price
            // becomes positive and the quantity -1.
            if (parsedInvoiceItem.UnitPrice < 0 && parsedInvoiceItem.Quantity == null)
            {
                parsedInvoiceItem.UnitPrice *= reverse;
                parsedInvoiceItem.Quantity = reverse;
            }

            // A negative amount with no quantity gets quantity -1 and keeps its negative amount.
            if (parsedInvoiceItem.ItemAmount < 0 && parsedInvoiceItem.Quantity == null)
            {
                parsedInvoiceItem.Quantity = reverse;
            }

            // A zero amount with a unit price that is non-zero or missing zeroes the net price, so
            // the whole unit price becomes the PDF discount: unit 40, quantity 1, amount 0 gives a
            // discount of 40 per unit.
            if (parsedInvoiceItem.ItemAmount == 0 && parsedInvoiceItem.UnitPrice != default(decimal))
            {
                parsedInvoiceItem.NetPrice = 0;
            }

            // With a negative quantity, unit and net price are made positive and the amount
            // negative, so the sign rests on the quantity.
            if (parsedInvoiceItem.UnitPrice < 0 && parsedInvoiceItem.Quantity < 0)
            {
                parsedInvoiceItem.UnitPrice *= reverse;
            }

            if (parsedInvoiceItem.NetPrice < 0 && parsedInvoiceItem.Quantity < 0)
            {
                parsedInvoiceItem.NetPrice *= reverse;
            }

            if (parsedInvoiceItem.ItemAmount > 0 && parsedInvoiceItem.Quantity < 0)
            {
                parsedInvoiceItem.ItemAmount *= reverse;
            }
            // A non-zero amount that still has no quantity counts as one unit.
            if (parsedInvoiceItem.ItemAmount.GetValueOrDefault(0.0M) != 0.0M)
            {
                if (parsedInvoiceItem.Quantity == null)
                {
                    parsedInvoiceItem.Quantity = defaultQuantity;
                }
            }

            // A missing net price is taken as amount per unit: amount 90 and quantity 3 give 30; a
            // null amount leaves it null, since null divided by a number is null.
            if (parsedInvoiceItem != null && parsedInvoiceItem.NetPrice == null)
            {
                if (parsedInvoiceItem.Quantity != 0 && parsedInvoiceItem.ItemAmount != 0)
                {
                    parsedInvoiceItem.NetPrice = parsedInvoiceItem.ItemAmount / parsedInvoiceItem.Quantity;
                }
            }
            // The unit price falls back to the net price, so a line with only an amount ends with
            // equal unit and net price and no PDF discount.
            if (parsedInvoiceItem.NetPrice != null)
            {
                if (parsedInvoiceItem.UnitPrice == null)
                {
                    parsedInvoiceItem.UnitPrice = parsedInvoiceItem.NetPrice;
                }
            }

            // Remaining nulls become 0; a quantity of 0 later sends Price through the unit-price
            // branch.
            parsedInvoiceItem.UnitPrice ??= 0;
            parsedInvoiceItem.Quantity ??= 0;

            // Unit price less net price, so amount 90, quantity 3 and unit price 40 give 10; a
            // still missing net price gives 0.
            parsedInvoiceItem.DiscountItemPrice = (parsedInvoiceItem.UnitPrice - parsedInvoiceItem.NetPrice) ?? 0;
        }

        /// <summary>
        /// The identifier is tried before the trade number.
        /// </summary>
        Product ResolveProduct(ParsedItemResult parsedInvoiceItem)
        {
            if (string.IsNullOrEmpty(parsedInvoiceItem.Identifier)
                && string.IsNullOrEmpty(parsedInvoiceItem.GlobalTradeNumber))
            {
                // A free-text line goes on the step's product for lines without a product, as on the
                // purchase invoice.
                var emptyProductIdentifier = EmptyProductIdentifier();
                return !string.IsNullOrEmpty(emptyProductIdentifier) && _products.TryGetValue(emptyProductIdentifier, out var emptyProduct)
                    ? emptyProduct
                    : throw new Exception("Cannot create item since empty product is not resolved: " + emptyProductIdentifier);
            }

            // Product keys ignore letter case, as GetProducts upper-cases the barcodes it sends. A
            // missing identifier or trade number is looked up as empty, which matches no product.
            if (!_products.TryGetValue(parsedInvoiceItem.Identifier ?? string.Empty, out var conversion)
                && !_products.TryGetValue(parsedInvoiceItem.GlobalTradeNumber ?? string.Empty, out conversion))
            {
                var message = string.Format(Resource.InvoiceFactory_ResolveProduct_Cannot_create_item_since_product_is_unknown,
                    parsedInvoiceItem.Identifier,
                    parsedInvoiceItem.GlobalTradeNumber);
                // The unknown product is written to the email message's log before throwing;
                // CreateInvoice then also logs the exception and returns null.
                _incomingEmailMessageApiServiceClient.AddIncomingEmailMessageLogEntry(new AddIncomingEmailMessageLogEntryCommand
                {
                    MessageId = _incomingEmailMessage.Id,
                    LogMessage = message
                }).EnsureSuccess();
                throw new Exception(message);
            }

            return conversion;
        }

        /// <summary>
        /// Falls back to the second parameter only when the first is null, not when it is empty;
        /// the upper-casing matches the barcodes sent in GetProducts.
        /// </summary>
        string EmptyProductIdentifier()
            => _model.Settings.GetActiveStepParameterValue("EmptyProductIdentifier")?.ToUpper()
               ?? _model.Settings.GetActiveStepParameterValue("UnknownProductIdentifier")?.ToUpper();

        /// <summary>
        /// Items that are not ParsedItemResult are never counted as empty.
        /// </summary>
        static bool IsItemEmpty(ItemResult invoiceItem, ParsedItemResult parsedInvoiceItem)
        {
            return string.IsNullOrWhiteSpace(invoiceItem.Description)
                && parsedInvoiceItem != null
                && parsedInvoiceItem.ItemAmount.GetValueOrDefault() == 0.0M
                && parsedInvoiceItem.NetPrice.GetValueOrDefault() == 0.0M
                && parsedInvoiceItem.UnitPrice.GetValueOrDefault() == 0.0M;
        }

        /// <summary>
        /// Copies the product's flags from the product info; the display name is the product's own
        /// when the line has no description, otherwise identifier and description, as "A1 Bolt" for
        /// identifier A1 and description Bolt.
        /// </summary>
        static SalesItemInventoryData GetInventoryData(ItemResult invoiceItem, Product product, ProductInfo productInfo)
        {
            var invoiceIdentifier = invoiceItem is ParsedItemResult parsedInvoiceItem ? parsedInvoiceItem.Identifier
                    : string.Empty;
            var dynamicDescription = (!string.IsNullOrWhiteSpace(invoiceIdentifier) ? $"{invoiceIdentifier} " : "") + invoiceItem.Description;
            var displayName = string.IsNullOrWhiteSpace(invoiceItem.Description) ? product.DisplayName : dynamicDescription;
            var inventoryData = new SalesItemInventoryData
            {
                ProductIdentifier = product.Identifier,
                ProductId = product.Id,
                ProductKind = product.Kind,
                ShouldBeBookedStandalone = productInfo.ShouldBeBookedStandalone,
                DisplayName = displayName,
                IsFractionalQuantityAllowed = productInfo.IsFractionalQuantityAllowed,
                IsCustomDisplayNameAllowed = productInfo.AllowCustomDisplayName,
                IsPriceChangeAllowed = productInfo.IsPriceChangeAllowed,
                IsUserDefinedPriceAllowed = productInfo.IsUserDefinedPriceAllowed,
                IsFinancialAccountChangeAllowed = productInfo.IsFinancialAccountChangeAllowed,
                IsProductInstanceRequired = productInfo.IsInstanceRequired
            };

            return inventoryData;

        }

        /// <summary>
        /// Deleted accounts are not in the dictionary, so their numbers fail here as well.
        /// </summary>
        FinancialAccount GetAccountByNumber(int accountNumber)
        {
            if (!_financialAccounts.TryGetValue(accountNumber, out var account))
            {
                throw new InvalidOperationException($"{nameof(FinancialAccount)} with {nameof(FinancialAccount.Number)} = {accountNumber} does not exists");
            }

            return account;
        }
    }
}
