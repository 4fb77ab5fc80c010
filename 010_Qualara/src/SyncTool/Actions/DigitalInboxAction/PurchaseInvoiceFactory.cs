/*
 * Turns a parsed supplier invoice PDF and its incoming email message into a draft purchase invoice
 * through the purchase invoice service. CreatePurchaseInvoice drives the flow: it stops early for
 * a known duplicate, loads financial accounts and creditor preferences, resolves a foreign
 * currency, builds header, supplier and item model updates, adds fee and discount lines, checks
 * the totals against the parsed figures, and then creates and reloads the invoice. Product,
 * location, setting and scope lookups are cached in fields for the life of one instance. The
 * parsed result is changed in place as lines are normalised, and log messages are appended to it
 * along the way.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Paging.Util;
using Qualara.Core.Container;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.SyncTool.Sync.BaseClasses;
using System.Net;
using BankPaymentKind = Qualara.Financial.Web.ServiceClients.BankPaymentKind;
using CurrencyInfo = Qualara.Financial.Web.ServiceClients.CurrencyInfo;
using FikNumber = Qualara.Financial.Web.ServiceClients.FikNumber;

namespace Qualara.SyncTool.Actions.DigitalInboxAction
{
    /// <summary>
    /// Many private methods rely on fields filled by earlier steps of CreatePurchaseInvoice
    /// (products, accounts, default locations, preferences, currency), so the order of calls in
    /// that method matters.
    /// </summary>
    public class PurchaseInvoiceFactory
    {
		private readonly IPurchaseInvoiceApiServiceClient _purchaseInvoiceApiServiceClient;
		private readonly IProductApiServiceClient _productApiServiceClient;
		private readonly IProductInstanceApiServiceClient _productInstanceApiServiceClient;
		private readonly IProductLocationApiServiceClient _productLocationApiService;
		private readonly IAccountingMetadataRecordApiServiceClient _accountingMetadataRecordApiServiceClient;
		private readonly ISettingsApiServiceClient _settingsApiServiceClient;
		private readonly IVatTypeApiServiceClient _vatTypeClient;
		private readonly IFinancialAccountApiServiceClient _financialAccountClient;
		private readonly ICurrencyApiServiceClient _currencyApiServiceClient;
		private readonly ICurrencyConvertApiServiceClient _currencyConvertApiServiceClient;
		/// <summary>
		/// Set by ResolveCurrency. Null means the invoice stays in the default currency:
		/// ToBaseCurrency then returns amounts unchanged, BuildItemModelUpdate builds plain-price
		/// lines, and shipping and discount may use their option kinds.
		/// </summary>
		private CurrencyInfo _currencyInfo;
		private readonly ParsedPdfResult _parsedPdfResult;
		/// <summary>
		/// Non-deleted accounts keyed by account number, filled by FetchFinancialAccounts and read
		/// by GetAccountByNumber; a missing number makes item creation throw.
		/// </summary>
		private Dictionary<int, FinancialAccount> _financialAccounts;
		private readonly SupplierProvider _supplierData;
        private readonly IncomingEmailMessage _incomingEmailMessage;
        /// <summary>
        /// Products found by bar code, trade item number or supplier identifier, keyed by product
        /// identifier with case ignored. It is filled in FetchProducts before any item is resolved.
        /// </summary>
        private Dictionary<string, Product> _products;
		private readonly string _shippingCostProductIdentifier;
		private readonly string _discountProductIdentifier;
		private readonly string _marketingCostProductIdentifier;
		private readonly string _environmentalFeeProductIdentifier;
		private readonly string _emptyProductIdentifier;
		private readonly string _unknownProductIdentifier;
		/// <summary>
		/// Both are taken from _products in AddItemModelUpdates. _emptyProduct is cleared when it
		/// is the same object as _unknownProduct, which happens when the empty identifier fell back
		/// to the unknown one.
		/// </summary>
		private Product _unknownProduct;
		private Product _emptyProduct;

		/// <summary>
		/// When set, these kinds let shipping cost and discount become header loading/discount
		/// amounts instead of item lines; CreatePurchaseInvoice ignores them when a foreign
		/// currency is in use.
		/// </summary>
		private readonly int? _shippingCostOptionKind;
        private readonly int? _discountOptionKind;
		private readonly ICreditorCategoryApiServiceClient _creditorCategoryClient;
		private readonly IActorApiServiceClient _actorApiServiceClient;
		private Accounting.Web.ServiceClients.CreditorCategory _creditorCategory;
		private Accounting.Web.ServiceClients.CreditorCategoryPreferences _creditorCategoryPreferences;
		private readonly bool _blockUnknownProductForBooking;
		private readonly string _expressFeeProductIdentifier;
		private readonly bool _requireInstance;
		private readonly bool _allowFik;
		private readonly bool _checkDuplicateSupplierInvoice;
		/// <summary>
		/// Tolerance, in invoice amount units, used by every total comparison; 3 when the setting
		/// is absent. With items summing to 1000, a parsed total of 1002.50 passes and 1004 fails.
		/// </summary>
		private readonly int _trivialityLimit;
		/// <summary>
		/// Organizational unit id to its default location, loaded once by
		/// FetchDefaultStockLocation.
		/// </summary>
		private Dictionary<int, ProductLocation> _defaultLocations;
		private Dictionary<string, Product> _productsByGlobalTradeNumber;
		/// <summary>
		/// Organizational units sharing an accounting metadata record, fetched on the first
		/// location lookup and reused for every later one.
		/// </summary>
		private List<int> _ouScopeIds;
		/// <summary>
		/// Null until the setting is first read; after that it holds the cached answer.
		/// </summary>
		private bool? _forceDefaultLocation;
		/// <summary>
		/// Null until IsDuplicateSupplierInvoice first runs, so the service is queried at most once
		/// per instance.
		/// </summary>
		private bool? _isDuplicateSupplierInvoice;
		public string DuplicateInvoiceIdentifiers { get; private set; }
		/// <summary>
		/// Per-product cache of locations within the unit scope, so repeated lines for one product
		/// query the product service once.
		/// </summary>
		private readonly Dictionary<int, IList<ProductLocation>> _productLocationsByProductId = new Dictionary<int, IList<ProductLocation>>();
		/// <summary>
		/// Products this instance has already switched to fractional quantity, so the update
		/// command is sent at most once per product.
		/// </summary>
		private readonly HashSet<int> _productsEnabledForFractionalQuantity = new HashSet<int>();

		public PurchaseInvoiceFactory(
			IAppContainer appContainer,
            ParsedPdfResult parsedPdfResult,
			Settings settings,
			SupplierProvider supplierData,
			IncomingEmailMessage incomingEmailMessage)
        {
            _purchaseInvoiceApiServiceClient = appContainer.Resolve<IPurchaseInvoiceApiServiceClient>();
            _productApiServiceClient = appContainer.Resolve<IProductApiServiceClient>();
            _productInstanceApiServiceClient = appContainer.Resolve<IProductInstanceApiServiceClient>();
            _productLocationApiService = appContainer.Resolve<IProductLocationApiServiceClient>();
            _accountingMetadataRecordApiServiceClient = appContainer.Resolve<IAccountingMetadataRecordApiServiceClient>();
            _settingsApiServiceClient = appContainer.Resolve<ISettingsApiServiceClient>();
            _vatTypeClient = appContainer.Resolve<IVatTypeApiServiceClient>();
            _financialAccountClient = appContainer.Resolve<IFinancialAccountApiServiceClient>();
			_creditorCategoryClient = appContainer.Resolve<ICreditorCategoryApiServiceClient>();
			_actorApiServiceClient = appContainer.Resolve<IActorApiServiceClient>();
			_currencyApiServiceClient = appContainer.Resolve<ICurrencyApiServiceClient>();
			_currencyConvertApiServiceClient = appContainer.Resolve<ICurrencyConvertApiServiceClient>();

            _parsedPdfResult = parsedPdfResult;
			_supplierData = supplierData;
            _incomingEmailMessage = incomingEmailMessage;

			// Option kinds are nullable integers that are later cast to
			// PurchaseLoadingOrDiscountKind in AddAsLoadingOrDiscount.
			_shippingCostOptionKind = settings.GetActiveStepIntOrNullParameterValue("ShippingCostOptionKind");
			_discountOptionKind = settings.GetActiveStepIntOrNullParameterValue("DiscountOptionKind");
			// Only the unknown and empty identifiers are upper-cased. Every other special
			// identifier falls back to the unknown identifier when its own setting is absent, so
			// an unset shipping identifier still yields an unknown-product line.
			_unknownProductIdentifier = settings.GetActiveStepParameterValue("UnknownProductIdentifier")?.ToUpper();
			_shippingCostProductIdentifier = settings.GetActiveStepParameterValue("ShippingCostProductIdentifier") ?? _unknownProductIdentifier;
			_discountProductIdentifier = settings.GetActiveStepParameterValue("DiscountProductIdentifier") ?? _unknownProductIdentifier;
			_marketingCostProductIdentifier = settings.GetActiveStepParameterValue("MarketingCostProductIdentifier") ?? _unknownProductIdentifier;
			_environmentalFeeProductIdentifier = settings.GetActiveStepParameterValue("EnvironmentalFeeProductIdentifier") ?? _unknownProductIdentifier;
			_expressFeeProductIdentifier = settings.GetActiveStepParameterValue("ExpressFeeProductIdentifier") ?? _unknownProductIdentifier;
			_emptyProductIdentifier = (settings.GetActiveStepParameterValue("EmptyProductIdentifier")?.ToUpper()) ?? _unknownProductIdentifier;
			// Defaults when unset: unknown products do not block booking, one instance per line is
			// required, FIK is allowed, and the duplicate check is on.
			_blockUnknownProductForBooking = settings.GetActiveStepBooleanParameterValue("UnknownProductBlockBooking", false);
			_requireInstance = settings.GetActiveStepBooleanParameterValue("RequireInstance", true);
			_allowFik = settings.GetActiveStepBooleanParameterValue("AllowFik", true);
			_checkDuplicateSupplierInvoice = settings.GetActiveStepBooleanParameterValue("CheckDuplicateSupplierInvoice", true);
			_trivialityLimit = settings.GetActiveStepIntOrNullParameterValue("TrivialityLimit") ?? 3;
        }
        #region CreatePurchaseInvoice

        /// <summary>
        /// Returns null after only the duplicate lookup when the supplier reference is already
        /// used. Otherwise it returns the new draft reloaded with items, instance drafts and
        /// accounting flows. It throws when either total check fails or the service rejects the
        /// create command.
        /// </summary>
        public PurchaseInvoice CreatePurchaseInvoice()
        {
            if (IsDuplicateSupplierInvoice())
            {
                return null;
            }

            // Must run before ResolveCurrency, which reads the creditor preferences loaded here,
            // and before item lines are built, since they look accounts up by number.
            FetchReferenceData();

            // Set before any update is built, because ToBaseCurrency and BuildItemModelUpdate both
            // read _currencyInfo.
            _currencyInfo = ResolveCurrency();

            var modelUpdates = new List<IModelUpdateContract<PurchaseInvoice>>();

            // The currency change is added first, so it precedes the header and item updates that
            // carry amounts.
            if (_currencyInfo != null)
            {
                modelUpdates.Add(new ChangePurchaseInvoiceCurrencyModelUpdate { Currency = _currencyInfo });
            }

            GetModelUpdates(modelUpdates);

            // Runs after the item lines are built and before the fee lines below. Clearing the
            // header shipping cost here stops AddValueAsOptionOrProduct from adding it a second
            // time.
            RemoveShippingCostAlreadyCoveredByItemLine();

            // The first check compares only the parsed item lines with the item updates built from
            // them. Fee and discount lines are added later, so they do not count here.
            var sumOfItemsInParsedPdf = _parsedPdfResult.Items.OfType<ParsedItemResult>().ToList().Sum(pi => pi.ItemAmount) ?? 0;
            var sumOfItemsFromModelUpdate = PurchaseInvoiceItemTotals.SumItemAmounts(modelUpdates);

			if (Math.Abs(sumOfItemsInParsedPdf - sumOfItemsFromModelUpdate) > _trivialityLimit)
			{
                throw new Exception($"Final test before creating invoice failed. SumOfItems: {sumOfItemsFromModelUpdate} SumOfItemsInParsedPdf: {sumOfItemsInParsedPdf}  TrivialityLimit: {_trivialityLimit}");
			}

			// With a foreign currency both kinds become null, so shipping and discount always turn
			// into item lines instead of header options.
			var shippingCostOptionKind = _currencyInfo == null ? _shippingCostOptionKind : null;
			var discountOptionKind = _currencyInfo == null ? _discountOptionKind : null;

			// Each call adds nothing when its amount is null. The additional fee always goes to
			// the unknown product identifier with a fixed text and a quantity of 1.
			AddValueAsOptionOrProduct(shippingCostOptionKind, _parsedPdfResult.ShippingCostText, _parsedPdfResult.ShippingCostQuantity, _parsedPdfResult.ShippingCost, modelUpdates, _shippingCostProductIdentifier);
			AddValueAsOptionOrProduct(discountOptionKind, null, null, _parsedPdfResult.Discount, modelUpdates, _discountProductIdentifier);
			AddValueAsOptionOrProduct(null, "Gebyr", 1, _parsedPdfResult.AdditionalFee, modelUpdates, _unknownProductIdentifier);
			AddValueAsOptionOrProduct(null, _parsedPdfResult.MarketingCostText, _parsedPdfResult.MarketingCostQuantity, _parsedPdfResult.MarketingCost, modelUpdates, _marketingCostProductIdentifier);
			AddValueAsOptionOrProduct(null, _parsedPdfResult.EnvironmentalFeeText, _parsedPdfResult.EnvironmentalFeeQuantity, _parsedPdfResult.EnvironmentalFee, modelUpdates, _environmentalFeeProductIdentifier);
			AddValueAsOptionOrProduct(null, _parsedPdfResult.ExpressFeeText, _parsedPdfResult.ExpressFeeQuantity, _parsedPdfResult.ExpressFee, modelUpdates, _expressFeeProductIdentifier);

			// The second check needs the expected total to equal items plus VAT plus every fee and
			// discount, within the tolerance; the worked numbers are on
			// ComputeExpectedTotalResidual.
			var expectedTotalResidual = ComputeExpectedTotalResidual(_parsedPdfResult, sumOfItemsFromModelUpdate, _trivialityLimit);

			if (Math.Abs(expectedTotalResidual) > _trivialityLimit)
			{
				throw new Exception($"Final test before creating invoice failed. SumOfItems: {sumOfItemsFromModelUpdate} ExpectedTotalMinusItemsAndVat: {expectedTotalResidual} ShippingCost: {_parsedPdfResult.ShippingCost}  ExpressFee: {_parsedPdfResult.ExpressFee} Additional Fees: {_parsedPdfResult.AdditionalFee}  Discount: {_parsedPdfResult.Discount} TrivialityLimit: {_trivialityLimit}");
			}

			// The invoice is created as a draft in the email's organizational unit, with every
			// collected update applied in list order.
			var createPurchaseInvoiceResult = _purchaseInvoiceApiServiceClient.CreatePurchaseInvoice(new CreatePurchaseInvoiceCommand
            {
                OrganizationalUnitId = _incomingEmailMessage.OrganizationalUnitId.ToOptional(),
                DraftState = PurchaseInvoiceState.Draft.ToOptional(),
                ModelUpdates = modelUpdates
            });

            if (createPurchaseInvoiceResult.IsFailed)
            {
                throw new Exception("Could not create purchase invoice " + createPurchaseInvoiceResult.Error.Message);
            }

            var purchaseInvoiceId = createPurchaseInvoiceResult.UnwrapValue().PurchaseInvoiceId;

            // Reloading is needed because the create result yields only the id; the returned
            // invoice carries the loaded item and accounting data.
            var request = new GetPurchaseInvoiceRequest
            {
                Id = purchaseInvoiceId,
                PropertiesToLoad = PurchaseInvoiceProperties.Items | PurchaseInvoiceProperties.ItemsInstanceDrafts | PurchaseInvoiceProperties.AccountingFlows
            };

            var purchaseInvoiceResult = _purchaseInvoiceApiServiceClient.GetPurchaseInvoice(request);

            return purchaseInvoiceResult.UnwrapGetResultValue();
        }

        /// <summary>
        /// The first call computes and caches the answer; later calls, including the one inside
        /// CreatePurchaseInvoice, reuse it.
        /// </summary>
        public bool IsDuplicateSupplierInvoice()
        {
            _isDuplicateSupplierInvoice ??= CheckIsDuplicateSupplierInvoice();

            return _isDuplicateSupplierInvoice.Value;
        }

        /// <summary>
        /// Returns false without a service call when the check is disabled, the parsed supplier
        /// reference is blank, or no supplier id is known.
        /// </summary>
        private bool CheckIsDuplicateSupplierInvoice()
        {
            if (!_checkDuplicateSupplierInvoice)
            {
                return false;
            }

            var supplierReference = _parsedPdfResult.SupplierInvoiceNumber;

            if (string.IsNullOrWhiteSpace(supplierReference))
            {
                return false;
            }

            var supplierActorId = _supplierData?.Supplier?.Id;

            if (supplierActorId == null)
            {
                return false;
            }

            // Invoices in the Discarded state do not count as duplicates, so a discarded earlier
            // import does not block a new one.
            var existingPurchaseInvoices = _purchaseInvoiceApiServiceClient
                .GetPurchaseInvoicesBySupplierReference(new GetPurchaseInvoicesBySupplierReferenceRequest
                {
                    SupplierActorId = supplierActorId.Value,
                    SupplierReference = supplierReference
                })
                .UnwrapValue()
                .Where(pi => pi.State != PurchaseInvoiceState.Discarded)
                .ToList();

            if (!existingPurchaseInvoices.Any())
            {
                return false;
            }

            // The identifiers of every matching invoice are joined with ", " and exposed through
            // DuplicateInvoiceIdentifiers for callers that report the skip.
            DuplicateInvoiceIdentifiers = existingPurchaseInvoices.AsJoinedString(pi => pi.Identifier, ", ");

            _parsedPdfResult.AddLogMessage(
                $"Duplicate supplier invoice detected. Supplier reference '{supplierReference}' for supplier id {supplierActorId.Value} already exists on purchase invoice(s): {DuplicateInvoiceIdentifiers}. Skipping creation.");

            return true;
        }

        /// <summary>
        /// The cleared ShippingCost stays null on the shared parsed result, so later fee handling
        /// and the residual check both see no header shipping.
        /// </summary>
        private void RemoveShippingCostAlreadyCoveredByItemLine()
        {
            if (!ShippingCostIsCoveredByItemLine(_parsedPdfResult, _trivialityLimit))
            {
                return;
            }

            _parsedPdfResult.AddLogMessage(
                $"ShippingCost {_parsedPdfResult.ShippingCost} is also present as a freight item line - clearing the header ShippingCost to avoid double-counting (item line wins).");

            _parsedPdfResult.ShippingCost = null;
        }

		/// <summary>
		/// True when a non-zero header shipping cost is matched by an item whose description
		/// contains a freight keyword (case ignored) and whose amount is within the tolerance.
		/// Example: shipping 49, item "Freight DK" at 49.50, limit 3 gives a difference of 0.50, so
		/// it is covered.
		/// </summary>
		internal static bool ShippingCostIsCoveredByItemLine(ParsedPdfResult result, decimal trivialityLimit)
		{
			var shipping = result.ShippingCost;
			if (shipping == null || shipping.Value == 0.0m)
				return false;

			return result.Items.OfType<ParsedItemResult>().Any(item =>
				!string.IsNullOrWhiteSpace(item.Description)
				&& FreightDescriptionKeywords.Any(kw => item.Description.IndexOf(kw, StringComparison.OrdinalIgnoreCase) >= 0)
				&& Math.Abs((item.ItemAmount ?? 0.0m) - shipping.Value) <= trivialityLimit);
		}

		/// <summary>
		/// Residual = expected total − items − VAT − each present fee and discount. Example:
		/// expected 1250, items 1000, VAT 250, no fees gives 0. Header shipping is ignored when an
		/// item line covers it.
		/// </summary>
		internal static decimal ComputeExpectedTotalResidual(ParsedPdfResult result, decimal sumOfItems, decimal trivialityLimit)
		{
			var effectiveShipping = ShippingCostIsCoveredByItemLine(result, trivialityLimit) ? null : result.ShippingCost;

			var residual = (result.ExpectedTotal ?? 0) - sumOfItems - (result.VatAmount ?? 0);
			residual = SubtractIfPresent(residual, effectiveShipping);
			residual = SubtractIfPresent(residual, result.Discount);
			residual = SubtractIfPresent(residual, result.AdditionalFee);
			residual = SubtractIfPresent(residual, result.MarketingCost);
			residual = SubtractIfPresent(residual, result.EnvironmentalFee);
			residual = SubtractIfPresent(residual, result.ExpressFee);

			// Each of these fees is subtracted a second time only while the residual still exceeds
			// the limit. Example: expected 1270, items 1000, VAT 250, additional fee 10 gives 10
			// after the first pass, then 0 after the second. A residual that is too low is never
			// adjusted.
			if (residual > trivialityLimit)
			{
				if (result.EnvironmentalFee.HasValue)
				{
					residual -= result.EnvironmentalFee.Value;
				}
			}

			if (residual > trivialityLimit)
			{
				if (result.AdditionalFee.HasValue)
				{
					residual -= result.AdditionalFee.Value;
				}
			}

			return residual;
		}

		private static decimal SubtractIfPresent(decimal residual, decimal? value)
			=> value == null ? residual : residual - value.Value;

		/// <summary>
		/// A null amount adds nothing. A set option kind wins and becomes a header
		/// loading/discount. Otherwise the amount becomes an item line, but only when a product
		/// identifier is configured, so an empty identifier drops the amount.
		/// </summary>
		private void AddValueAsOptionOrProduct(int? optionKind, string text, decimal? quantity, decimal? value, List<IModelUpdateContract<PurchaseInvoice>> modelUpdates, string productIdentifier)
        {
            if (value == null)
                return;

            if (optionKind != null)
            {
                AddAsLoadingOrDiscount(optionKind.Value, value.Value, modelUpdates);
            }
            else if (!string.IsNullOrEmpty(productIdentifier))
				AddAsItemLine(productIdentifier, text, quantity, value.Value, modelUpdates);
        }

        /// <summary>
        /// Order matters: the header comes first, products and default locations must be loaded
        /// before AddItemModelUpdates resolves each line.
        /// </summary>
        private void GetModelUpdates(List<IModelUpdateContract<PurchaseInvoice>> modelUpdates)
        {
            AddPurchaseInvoiceModelUpdates(modelUpdates);
            FetchProducts();
            FetchDefaultStockLocation();
            AddItemModelUpdates(modelUpdates);
        }

		/// <summary>
		/// Loaded at most once. ToDictionary throws if the service returns two entries for one
		/// organizational unit.
		/// </summary>
		private void FetchDefaultStockLocation()
		{
			if (_defaultLocations != null)
				return;

			_defaultLocations = ((Response<IList<OrganizationalUnitToDefaultLocation>>)_productLocationApiService.GetDefaultProductLocations(new GetDefaultProductLocationsRequest()))
				.UnwrapValue()
				.ToDictionary(dloc => dloc.OrganizationalUnitId, dloc => dloc.Location);
		}

		/// <summary>
		/// A default location for the unit is built first and returned when the force setting is
		/// on, even if it is null. Otherwise the product's own locations are used, and the default
		/// is the fallback.
		/// </summary>
		private StockLocation ResolveStockLocation(int orgUnitId, int productId)
		{
			_defaultLocations.TryGetValue(orgUnitId, out var defaultLocation);
			StockLocation defaultStockLocation = defaultLocation == null ? null : new StockLocation
			{
				OrganizationalUnitId = orgUnitId,
				LocationId = defaultLocation.Id,
				DisplayName = defaultLocation.DisplayName
			};

			if (ShouldForceDefaultLocation(orgUnitId))
				return defaultStockLocation;

			// The default is removed from the product's locations and appended at the end, so it
			// appears once; because OrderBy keeps input order on ties, an equally ranked product
			// location is picked before the default.
			var allLocationsInXOrgUnit = GetProductLocationsInOuScope(productId, orgUnitId).Where(location => defaultLocation == null || location.Id != defaultLocation.Id).ToList();

			if (defaultLocation != null)
			{
				allLocationsInXOrgUnit.Add(defaultLocation);
			}

			// Prefers locations in the invoice's own unit, lowest PriorityKind first. If none is
			// in that unit, it takes the first location from the wider scope.
			var productLocation = allLocationsInXOrgUnit
				.Where(location => location.OrganizationalUnitId == orgUnitId)
				.OrderBy(location => location.PriorityKind)
				.FirstOrDefault() ?? allLocationsInXOrgUnit.FirstOrDefault();

			// A chosen location without a unit id cannot make a StockLocation, so the default is
			// returned instead.
			if (productLocation?.OrganizationalUnitId is { } productOrgUnitId)
			{
				return new StockLocation
				{
					OrganizationalUnitId = productOrgUnitId,
					LocationId = productLocation.Id,
					DisplayName = productLocation.DisplayName
				};
			}

			return defaultStockLocation;
		}

		/// <summary>
		/// Caching is by product id only; the first unit passed for a product decides the scope
		/// reused for its later lines.
		/// </summary>
		private IList<ProductLocation> GetProductLocationsInOuScope(int productId, int orgUnitId)
		{
			if (_productLocationsByProductId.TryGetValue(productId, out var cachedLocations))
			{
				return cachedLocations;
			}

			var ouScopeIds = GetOuScopeIds(orgUnitId);
			var allLocationsInXOrgUnit = _productApiServiceClient.GetProductLocationsByProductId(new GetProductLocationsByProductIdRequest { ProductId = productId })
				.UnwrapGetResultValue()
				.Where(location => location.OrganizationalUnitId.HasValue && ouScopeIds.Contains(location.OrganizationalUnitId.Value))
				.ToList();
			_productLocationsByProductId[productId] = allLocationsInXOrgUnit;
			return allLocationsInXOrgUnit;
		}

		/// <summary>
		/// Computed once, for the unit passed on the first call, and reused afterwards.
		/// </summary>
		private List<int> GetOuScopeIds(int orgUnitId)
			=> _ouScopeIds ??= _accountingMetadataRecordApiServiceClient
				.GetOrganizationalUnitsWithSameAccountingMetadataRecord(new GetOrganizationalUnitsWithSameAccountingMetadataRecordRequest { OrganizationalUnitId = orgUnitId })
				.UnwrapValue()
				.ToList();

		/// <summary>
		/// Reads one inventory setting for the unit once. A failed response or a missing value both
		/// count as false.
		/// </summary>
		private bool ShouldForceDefaultLocation(int orgUnitId)
		{
			if (_forceDefaultLocation != null)
				return _forceDefaultLocation.Value;

			var getSettingValuesResponse = _settingsApiServiceClient.GetSettingValues(new GetSettingValuesRequest
			{
				CategorySystemName = "inventory.stock",
				SettingSystemNames = new List<string>
				{
					"inventory.stock.reset.location.during.booking"
				},
				LevelId = new LevelId()
				{
					Id = orgUnitId,
					TypeSystemName = "OrganizationalUnit"
				}
			});

			_forceDefaultLocation = getSettingValuesResponse.IsFailed ? false : getSettingValuesResponse.UnwrapValue().FirstOrDefault()?.BoolValue ?? false;

			return _forceDefaultLocation.Value;
		}

		/// <summary>
		/// Bar code and supplier identifier searches both run. When both find a product under the
		/// same identifier, the supplier-identifier match is kept.
		/// </summary>
		private void FetchProducts()
        {
			var parsedItems = _parsedPdfResult.Items.OfType<ParsedItemResult>().ToList();

			var productsByBarCodes = GetProductsByBarCodes(parsedItems);
			var productsBySupplierIdentifier = GetProductsBySupplierIdentifier(parsedItems);

			var productsFromBarCodes = productsByBarCodes.Where(prod => !productsBySupplierIdentifier.ContainsKey(prod.Key));

			_products = productsFromBarCodes.Union(productsBySupplierIdentifier)
				.ToDictionary(e => e.Key, e => e.Value, StringComparer.OrdinalIgnoreCase);

			// Secondary index by trade item number, with case ignored. When several products share
			// a number, the first one listed is kept.
			_productsByGlobalTradeNumber = _products.Select(p => p.Value)
				.Where(p => !string.IsNullOrWhiteSpace(p.GlobalTradeItemNumber))
				.GroupBy(p => p.GlobalTradeItemNumber, StringComparer.OrdinalIgnoreCase)
				.ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Returns null for a blank note. Otherwise the note is trimmed, split on any line-break
		/// style, HTML-encoded line by line and wrapped in a paragraph. Example: "a&amp;b\nc"
		/// becomes "&lt;p&gt;a&amp;amp;b&lt;br&gt;c&lt;/p&gt;".
		/// </summary>
		private string BuildNote()
		{
			string note = _incomingEmailMessage.Note;
			if (string.IsNullOrWhiteSpace(note)) return null;

			var lines = note.Trim().Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
			var encodedLines = lines.Select(WebUtility.HtmlEncode);
			return "<p>" + string.Join("<br>", encodedLines) + "</p>";
		}

		/// <summary>
		/// Adds the header change and the supplier change. The payment kind is chosen in order: a
		/// valid FIK, then the supplier's account plus clearing number, then IBAN plus BIC, then
		/// the creditor preferences.
		/// </summary>
		private void AddPurchaseInvoiceModelUpdates(List<IModelUpdateContract<PurchaseInvoice>> modelUpdates)
        {
            Optional<DateTimeOffset?> invoiceDate = _parsedPdfResult.InvoiceDate.HasValue ? _parsedPdfResult.InvoiceDate.Value.ToOptionalNullable() : null;
            // The first call may compute and store a due date on the parsed result, so the second
            // call returns that stored value.
            Optional<DateTimeOffset?> paymentDueDate = GetOrCalculatePaymentDueDateIfNotProvided().HasValue ? GetOrCalculatePaymentDueDateIfNotProvided().Value.ToOptionalNullable() : null;
            Optional<DateTimeOffset?> discountDate = GetCashDiscountDateIfApplicable().HasValue ? GetCashDiscountDateIfApplicable().Value.ToOptionalNullable() : null;
            Optional<DateTimeOffset?> deliveryDate = _parsedPdfResult.DeliveryDate.HasValue ? _parsedPdfResult.DeliveryDate.Value.ToOptionalNullable() : null;

            // FIK is requested only when a payment identifier was parsed and FIK is allowed.
            // GetFikNumberIfPossible may still change the kind through its ref parameter.
            BankPaymentKind bankPaymentKind = !string.IsNullOrEmpty(_parsedPdfResult.PaymentIdentifier) && _allowFik ? BankPaymentKind.FIK : BankPaymentKind.None;
            BankPaymentKind requestedPaymentKind = bankPaymentKind;
            FikNumber fikNumber = GetFikNumberIfPossible(ref bankPaymentKind, out FikErrorCode errorCode);

            // A requested but invalid FIK leaves a system note with the raw identifier and the
            // error code, and falls back to the next payment source.
            if (requestedPaymentKind == BankPaymentKind.FIK && fikNumber == null)
			{
				modelUpdates.Add(new SetPurchaseInvoiceSystemNoteModelUpdate()
				{
					SystemNote = $"Fik number provided did not pass validation ('{_parsedPdfResult.PaymentIdentifier}') - defaulting to none payment type. ErrorCode: {errorCode}",
				});

				bankPaymentKind = BankPaymentKind.None;
			}	

			Optional<FikNumber> fikNumberOptional = fikNumber != null ? fikNumber.ToOptional() : null;

			// Supplier must be non-null here; it is dereferenced without a check. Account details
			// are used only when both parts of a pair are present.
			var paymentInfo = _supplierData.Supplier.PaymentInfo;
			if (bankPaymentKind == BankPaymentKind.None && paymentInfo != null)
			{
				if (!string.IsNullOrEmpty(paymentInfo.BankAccountNumber) && !string.IsNullOrEmpty(paymentInfo.BankClearingNumber))
				{
					bankPaymentKind = BankPaymentKind.AccountNumber;
				}
				else if (!string.IsNullOrEmpty(paymentInfo.InternationalBankAccountNumber) && !string.IsNullOrEmpty(paymentInfo.BankIdentifierCode))
				{
					bankPaymentKind = BankPaymentKind.Iban;
				}
			}

			// The creditor preference is used only when neither FIK nor the supplier's own bank
			// data set a kind.
			if (bankPaymentKind == BankPaymentKind.None && _creditorCategoryPreferences?.BankPaymentKind is not null)
			{
				bankPaymentKind = (BankPaymentKind)_creditorCategoryPreferences.BankPaymentKind.Value;
			}

			// Only ExpectedTotal is converted to the base currency. Bank fields are filled only
			// for the kind chosen above and are left null otherwise.
			var changePurchaseInvoiceModelUpdate = new ChangePurchaseInvoiceModelUpdate
            {
                InvoiceDate = invoiceDate,
                Subject = _parsedPdfResult.Subject.ToOptionalIfNotEmpty(),
                SupplierReference = _parsedPdfResult.SupplierInvoiceNumber.ToOptionalIfNotEmpty(),
				ExpectedTotal = ToBaseCurrency(_parsedPdfResult.ExpectedTotal).ToOptional(),
				PaymentDate = paymentDueDate,
				DiscountDate = discountDate,
				DeliveryDate = deliveryDate,
				Note = BuildNote().ToOptionalIfNotEmpty(),
				OrganizationalUnitId = _incomingEmailMessage.OrganizationalUnitId.ToOptional(),
				PaymentKind = bankPaymentKind.ToOptional(),
				FikNumber = fikNumberOptional,
                BankAccountNumber = bankPaymentKind == BankPaymentKind.AccountNumber && paymentInfo != null ? paymentInfo.BankAccountNumber.ToOptionalIfNotEmpty() : null,
                BankRegistrationNumber = bankPaymentKind == BankPaymentKind.AccountNumber && paymentInfo != null ? paymentInfo.BankClearingNumber.ToOptionalIfNotEmpty() : null,
                InternationalBankAccountNumber = bankPaymentKind == BankPaymentKind.Iban && paymentInfo != null ? paymentInfo.InternationalBankAccountNumber.ToOptionalIfNotEmpty() : null,
                BankIdentifierCode = bankPaymentKind == BankPaymentKind.Iban && paymentInfo != null ? paymentInfo.BankIdentifierCode.ToOptionalIfNotEmpty() : null
            };

            modelUpdates.Add(changePurchaseInvoiceModelUpdate);

            // VAT exemption and the custom VAT type come from the creditor category; with no
            // category the supplier is not exempt.
            var updateSupplierData = new SupplierDescriptor
            {
                ActorId = _supplierData.Supplier.Id,
                Identification = _supplierData.SupplierIdentifier,
                FullName = _supplierData.Supplier.OrganizationFieldset.OrganizationName,
                IsExemptVat = _creditorCategory?.ExemptVat ?? false,
                CustomVatTypeId = _creditorCategory?.CustomVatTypeId,
            };

			// Only the supplier's first address and first email are carried over; with none
			// present, the optional address wraps null.
			var supplierAddress = _supplierData.Supplier.Addresses.FirstOrDefault();

			var supplierEmail = _supplierData.Supplier.Emails.FirstOrDefault();

			var otherPayer = ResolveOtherPayerFromPreferences();

			modelUpdates.Add(new SetPurchaseInvoiceSupplierModelUpdate
            {
                Actor = updateSupplierData.ToOptional(),
                Address = (supplierAddress is not null ? new AddressDescriptor
						{
							AddressLine1 = supplierAddress.AddressLine1,
							AddressLine2 = supplierAddress.AddressLine2,
							Country = supplierAddress.Country,
							PostalCode = supplierAddress.PostalCode,
							PostalDistrict = supplierAddress.PostalDistrict,
						} : null).ToOptional(),
				Email = supplierEmail?.Email?.Address.ToOptionalIfNotEmpty(),
				OtherPayer = otherPayer is not null ? otherPayer.ToOptional() : null,
			});
        }

		/// <summary>
		/// Returns null when the preferences name no other payer or the actor lookup finds nothing;
		/// otherwise it returns the actor's id and display text.
		/// </summary>
		private ActorDescriptor ResolveOtherPayerFromPreferences()
		{
			int? otherPayerId = _creditorCategoryPreferences?.DefaultOtherPayerId;
			if (otherPayerId is null)
			{
				return null;
			}

			var otherPayer = _actorApiServiceClient
				.GetActor(new GetActorRequest { Id = otherPayerId.Value })
				.UnwrapValue()
				.GetValueOrDefault();

			if (otherPayer is null)
			{
				return null;
			}

			return new ActorDescriptor
			{
				ActorId = otherPayer.Id,
				FullName = otherPayer.ActorText,
			};
		}

		/// <summary>
		/// Accepts FIK or None as the incoming kind; any other kind, or a blank identifier, returns
		/// null. The identifier is parsed and validated, and on any failure a FIK kind is reset to
		/// None. On success the kind becomes FIK, even if it came in as None.
		/// </summary>
		private FikNumber GetFikNumberIfPossible(ref BankPaymentKind paymentKind, out FikErrorCode fikErrorCode)
		{
			fikErrorCode = FikErrorCode.None;
			var allowedPaymentKinds = new[] { BankPaymentKind.FIK, BankPaymentKind.None };

			if (!allowedPaymentKinds.Contains(paymentKind) || string.IsNullOrWhiteSpace(_parsedPdfResult.PaymentIdentifier))
			{
				return ReturnNullWithNonePaymentKind(ref paymentKind);
			}

			var parsedFikPaymentIdentifier = FikPaymentIdentifierParser.Parse(_parsedPdfResult.PaymentIdentifier);

			if (parsedFikPaymentIdentifier == null)
			{
				fikErrorCode = FikErrorCode.UnrecognizedFormat;
				return ReturnNullWithNonePaymentKind(ref paymentKind);
			}

			var fikCode = parsedFikPaymentIdentifier.FikCode;
			var identityNumber = parsedFikPaymentIdentifier.IdentificationNumber;
			var creditorNumber = parsedFikPaymentIdentifier.CreditorNumber;

			fikErrorCode = FikValidator.Validate(fikCode, identityNumber, creditorNumber);

			if (fikErrorCode != FikErrorCode.None)
			{
				return ReturnNullWithNonePaymentKind(ref paymentKind);
			}

			paymentKind = BankPaymentKind.FIK;

			return new FikNumber()
			{
				FikCode = fikCode,
				IdentificationNumber = identityNumber,
				CreditorNumber = creditorNumber
			};
		}

		/// <summary>
		/// Only FIK is downgraded; other kinds pass through untouched.
		/// </summary>
		private static FikNumber ReturnNullWithNonePaymentKind(ref BankPaymentKind paymentKind)
        {
			if (paymentKind == BankPaymentKind.FIK)
				paymentKind = BankPaymentKind.None;
			
			return null;
        }

        /// <summary>
        /// Fills a missing due date from the invoice date and payment terms, and writes it back to
        /// the parsed result. With no invoice date, or with no terms, it stays null.
        /// </summary>
        private DateTimeOffset? GetOrCalculatePaymentDueDateIfNotProvided()
        {
            if (!_parsedPdfResult.PaymentDueDate.HasValue)
            {
                if (_parsedPdfResult.InvoiceDate.HasValue)
                {
                    _parsedPdfResult.PaymentDueDate = GetDefaultInvoicePaymentDueDate(_parsedPdfResult.InvoiceDate.Value);
                }
            }

            return _parsedPdfResult.PaymentDueDate;
        }

        /// <summary>
        /// Without payment terms in the creditor preferences there is no default due date.
        /// </summary>
        private DateTimeOffset? GetDefaultInvoicePaymentDueDate(DateTimeOffset invoiceDate)
        {
            var paymentTerms = _creditorCategoryPreferences?.PaymentTerm;

            if (paymentTerms == null)
            {
                return null;
            }

            return GetDateBasedOnPaymentTerm(invoiceDate, paymentTerms.PaymentDueDays, paymentTerms.IsRunningMonth);
        }

        /// <summary>
        /// A date is returned only when an invoice date exists and the terms give a positive
        /// discount percent and positive discount days. Example: invoice 1 May with 8 days gives 9
        /// May.
        /// </summary>
        private DateTimeOffset? GetCashDiscountDateIfApplicable()
        {
            if (!_parsedPdfResult.InvoiceDate.HasValue)
            {
                return null;
            }

            var baseDate = _parsedPdfResult.InvoiceDate.Value;
            var paymentTerms = _creditorCategoryPreferences?.PaymentTerm;

            if (paymentTerms == null
                || paymentTerms.CashDiscountPercent == null || paymentTerms.CashDiscountPercent <= 0
                || paymentTerms.CashDiscountDays == null || paymentTerms.CashDiscountDays.Value <= 0)
            {
                return null;
            }

            return baseDate.AddDays(paymentTerms.CashDiscountDays.Value);
        }

        /// <summary>
        /// With a running month, the date first moves to the last day of its own month and loses
        /// its time of day; then positive due days are added. Example: 15 March, running month, 30
        /// days gives 31 March + 30 = 30 April. Zero or negative days add nothing.
        /// </summary>
        public DateTimeOffset GetDateBasedOnPaymentTerm(DateTimeOffset baseDate, int paymentDueDays, bool isRunningMonth)
        {
            var calculatedDate = baseDate;

            if (isRunningMonth)
            {
                calculatedDate = new DateTime(calculatedDate.AddMonths(1).Year, calculatedDate.AddMonths(1).Month, 1).AddDays(-1);
            }

            if (paymentDueDays > 0)
            {
                calculatedDate = calculatedDate.AddDays(paymentDueDays);
            }

            return calculatedDate;
        }

        /// <summary>
        /// Accounts and creditor data have to exist before currency, header and item steps read
        /// them.
        /// </summary>
        private void FetchReferenceData()
        {
            FetchFinancialAccounts();
            FetchCreditorCategoryAndPreferences();
        }

		/// <summary>
		/// Formats a VAT type for the debug log lines, printing "null" for a missing type or a
		/// missing rate.
		/// </summary>
		private static string DescribeVatType(VatType vatType) => vatType is null
			? "null"
			: $"Id={vatType.Id} Code={vatType.Code} Rate={vatType.Rate?.ToString() ?? "null"} EuVatRate={vatType.EuVatRate?.ToString() ?? "null"}";
		/// <summary>
		/// Without a supplier id, both the category and the preferences stay null, which later
		/// turns off every preference-based default. Both lookups are scoped to the email's
		/// organizational unit.
		/// </summary>
		private void FetchCreditorCategoryAndPreferences()
        {
			var supplierActorId = _supplierData?.Supplier?.Id;

            if (supplierActorId == null)
            {
                _parsedPdfResult.AddLogMessage("[VAT-DEBUG] FetchCreditorCategoryAndPreferences: supplier actorId is null - no creditor preferences fetched.");
                return;
            }

            var optionalOrganizationalUnitId = Optional.New(_incomingEmailMessage.OrganizationalUnitId);
            _creditorCategory = _creditorCategoryClient.GetActorCreditorCategory(new GetActorCreditorCategoryRequest
            {
                ActorId = supplierActorId.Value,
                OrganizationalUnitId = optionalOrganizationalUnitId
            })
            .UnwrapValue()
            .GetValueOrDefault();

            _creditorCategoryPreferences = _creditorCategoryClient.GetActorCreditorPreferences(new GetActorCreditorPreferencesRequest
            {
                ActorId = supplierActorId.Value,
                OrganizationalUnitId = optionalOrganizationalUnitId
            })
            .UnwrapValue()
            .GetValueOrDefault();

            _parsedPdfResult.AddLogMessage($"[VAT-DEBUG] FetchCreditorCategoryAndPreferences: actorId={supplierActorId.Value} ouId={_incomingEmailMessage.OrganizationalUnitId} " +
                $"CreditorCategory={_creditorCategory?.SystemName ?? "null"} " +
                $"PreferencesIsNull={_creditorCategoryPreferences == null} " +
                $"Preferences.DefaultVatType=[{DescribeVatType(_creditorCategoryPreferences?.DefaultVatType)}]");
        }

        /// <summary>
        /// Deleted accounts are left out, so an item whose stock account is deleted fails in
        /// GetAccountByNumber. Duplicate account numbers make ToDictionary throw.
        /// </summary>
        private void FetchFinancialAccounts()
        {
            _financialAccounts = _financialAccountClient.GetFinancialAccounts(new GetFinancialAccountsRequest { OrganizationalUnitId = Optional.New(_incomingEmailMessage.OrganizationalUnitId) })
                .UnwrapValues()
                .Where(fa => !fa.IsDeleted)
                .ToDictionary(fa => fa.Number, fa => fa);
        }

        /// <summary>
        /// The option kind integer is cast straight to the enum, and the amount is recorded as
        /// VAT-free.
        /// </summary>
        private void AddAsLoadingOrDiscount(int optionKind, decimal value, List<IModelUpdateContract<PurchaseInvoice>> modelUpdates)
		{
			ChangePurchaseInvoiceLoadingOrDiscountModelUpdate changePurchaseInvoiceLoadingOrDiscountModelUpdate = new()
			{
				Kind = (PurchaseLoadingOrDiscountKind)optionKind,
				Amount = value.ToOptional(),
				HasVat = false.ToOptional()
			};
			modelUpdates.Add(changePurchaseInvoiceLoadingOrDiscountModelUpdate);
		}

		/// <summary>
		/// Quantity defaults to 1, and a negative amount with a positive quantity negates the
		/// quantity. Example: -25 with no quantity gives quantity -1, which AutoFulfillParsedItem
		/// turns into net and unit price 25. The line takes the order number Items.Count + 1.
		/// </summary>
		private void AddAsItemLine(string productIdentifier, string text, decimal? quantity, decimal value, List<IModelUpdateContract<PurchaseInvoice>> modelUpdates)
		{
			decimal itemAmountQuantity = (quantity ?? 1.0m);
			int sign = value < 0 && itemAmountQuantity > 0 ? -1 : 1;
			var parsedItemResult = new ParsedItemResult
			{
				Quantity = itemAmountQuantity * sign,
				Identifier = productIdentifier,
				Description = text,
				ItemAmount = value
			};

			AddAndFulfillItem(modelUpdates, parsedItemResult, _parsedPdfResult.Items.Count + 1);
		}

		/// <summary>
		/// Searches products by every parsed identifier and trade item number (upper-cased) plus
		/// the configured special identifiers, so unknown, empty and fee products are always
		/// loaded. Results are keyed by product identifier.
		/// </summary>
		private Dictionary<string, Product> GetProductsByBarCodes(IList<ParsedItemResult> parsedItems)
		{
			var productBarCodes = parsedItems.Where(pa => !string.IsNullOrWhiteSpace(pa.Identifier)).ToList().Select(pi => pi.Identifier.ToUpper()).ToList();
			var globalTradeItemNumbers = parsedItems.Where(pa => !string.IsNullOrWhiteSpace(pa.GlobalTradeNumber)).ToList().Select(pi => pi.GlobalTradeNumber.ToUpper()).ToList();

			productBarCodes = productBarCodes.Union(globalTradeItemNumbers).Distinct().ToList();

			var unknownEmptyAndSpecialProducts = new[] {
				_unknownProductIdentifier,
				_emptyProductIdentifier,
				_shippingCostProductIdentifier,
				_discountProductIdentifier,
				_marketingCostProductIdentifier,
				_environmentalFeeProductIdentifier,
				_expressFeeProductIdentifier
			}.WhereNotNullOrEmpty().Distinct();

			productBarCodes.AddRange(unknownEmptyAndSpecialProducts);

			if (!productBarCodes.Any())
				return new Dictionary<string, Product>();

			// Pages through the product service until every match for the bar code list is read;
			// products seen on several pages are kept once.
			return EntityByPageRetriever.GetByPages(
					pageArgs =>
						new GetProductPageRequest()
						{
							BarCodes = new List<string>(productBarCodes).ToOptionalIList(),
							Offset = pageArgs.Offset,
							Count = pageArgs.Count,
						},
					r => (_productApiServiceClient.GetProductPage(r)).UnwrapValue())
				.ToDistinctList(ppe => ppe.Product)
				.ToDictionary(prod => prod.Identifier, prod => prod, StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Fetches products that match the given supplier product identifier, and have the supplier associated to the product.
		/// This is a way for suppliers to have identical products named differently per supplier.
		/// </summary>
		/// <param name="parsedItems"></param>
		/// <returns></returns>
		private Dictionary<string, Product> GetProductsBySupplierIdentifier(IEnumerable<ParsedItemResult> parsedItems)
		{
			// Identifiers are upper-cased and de-duplicated before the search.
			var supplierIdentifiers = parsedItems.Where(pa => !string.IsNullOrWhiteSpace(pa.Identifier)).Select(pi => pi.Identifier.ToUpper()).Distinct().ToList();

			if (!supplierIdentifiers.Any())
				return new Dictionary<string, Product>();

			var productsInfo = new HashSet<Product>();

			// Requests go out in chunks of at most 100 identifiers.
			foreach (var supplierIdentifiersChunk in supplierIdentifiers.Split(100))
			{
				var productsInfoBySupplierIdentifier = _productApiServiceClient.GetProductInfosBySupplierIdentifiers(new GetProductInfosBySupplierIdentifiersRequest
				{
					Identifiers = supplierIdentifiersChunk,
					SupplierActorId = _supplierData.Supplier.Id
				}).UnwrapValue();

				// Only identifiers the service resolved successfully contribute product ids.
				var productIds = productsInfoBySupplierIdentifier
					.Where(kvp => kvp.ResultCode == GetResultCode.Success)
					.Select(kvp => kvp.UnwrapValue())
					.ToList();

				if (productIds.Any())
				{
					var productIdsList = productIds.Select(pi => pi.Id).ToList();
					var products = _productApiServiceClient.GetProducts(new GetProductsRequest
					{
						Ids = productIdsList.ToOptionalIList()
					}).UnwrapValues();

					// Products already collected from an earlier chunk are skipped by id.
					var existingIds = new HashSet<int>(productsInfo.Select(p => p.Id));
					var newProducts = products.Where(p => !existingIds.Contains(p.Id));
					productsInfo.AddRange(newProducts);
				}
			}

			return productsInfo.ToDictionary(p => p.Identifier, p => p, StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Resolves the unknown and empty products first, because ResolveProduct falls back to
		/// them.
		/// </summary>
		private void AddItemModelUpdates(List<IModelUpdateContract<PurchaseInvoice>> modelUpdates)
		{
			_unknownProduct = !string.IsNullOrEmpty(_unknownProductIdentifier) && _products.TryGetValue(_unknownProductIdentifier, out var prod) ? prod : null;
			_emptyProduct = !string.IsNullOrEmpty(_emptyProductIdentifier) && _products.TryGetValue(_emptyProductIdentifier, out prod) ? prod : null;
			_emptyProduct = _emptyProduct == _unknownProduct ? null : _emptyProduct;

			// AddAndFulfillItem returns true for every item it does not throw on, including
			// skipped empty ones, so each parsed item uses up one line number; the lazy Where runs
			// the calls in list order.
			int lineNo = 1;
			foreach (var invoiceItem in _parsedPdfResult.Items
						.Where(invoiceItem => AddAndFulfillItem(modelUpdates, invoiceItem, lineNo)))
			{
				lineNo++;
			}
		}

		/// <summary>
		/// Skips blank lines, resolves the product, builds inventory and financial data, normalises
		/// the parsed amounts and adds one item update. Every path returns true or throws.
		/// </summary>
		private bool AddAndFulfillItem(List<IModelUpdateContract<PurchaseInvoice>> modelUpdates, ItemResult invoiceItem, int lineNo)
		{
			var isEmptyProduct = false;

			var parsedInvoiceItem = invoiceItem as ParsedItemResult;

			// A line with no description and zero amounts is skipped without an update.
			if (IsItemEmpty(invoiceItem, parsedInvoiceItem))
			{
				return true;
			}

			var product = parsedInvoiceItem != null ? ResolveProduct(parsedInvoiceItem, ref isEmptyProduct) : null;

			// Product settings and accounts are read for the email's organizational unit.
			var productInfo = _productApiServiceClient.GetProductInfo(new GetProductInfoRequest
			{
				Id = product.Id,
				OrganizationUnitId = _incomingEmailMessage.OrganizationalUnitId.ToOptional()
			}).UnwrapGetResultValue();

			PurchaseDeliveryItemInventoryData inventoryData = GetInventoryData(invoiceItem, product, productInfo, isEmptyProduct);

			BindInstanceFromSerialNumber(inventoryData, product.Id, parsedInvoiceItem?.SerialNumber);
			// Throws when the product's addition stock account is not among the loaded non-deleted
			// accounts.
			var additionStockAccount = GetAccountByNumber(productInfo.AdditionStockAccountNumber);
			int? additionVatTypeId = additionStockAccount?.VatTypeId;
			var additionVatType = additionVatTypeId is { } vatTypeId
				? _vatTypeClient.GetVatType(new GetVatTypeRequest { Id = vatTypeId }).UnwrapGetResultValue()
				: null;
			// Vat priority order: creditor preferences first, then falls back to the account VAT type.
			int? preferencesVatTypeId = _creditorCategoryPreferences?.DefaultVatType?.Id;
			var preferencesVatType = preferencesVatTypeId is { } preferencesId
				? _vatTypeClient.GetVatType(new GetVatTypeRequest { Id = preferencesId }).UnwrapGetResultValue()
				: null;

			var vatType = preferencesVatType ?? additionVatType;
			// Both VAT ids are kept: the account's type as VatTypeId and the preference as
			// CustomVatTypeId. The rate comes from whichever type won.
			var financialData = new PurchaseInvoiceItemFinancialData
			{
				AdditionStockAccountNumber = productInfo.AdditionStockAccountNumber,
				SubtractionStockAccountNumber = productInfo.SubtractionStockAccountNumber,
				StockAccountNumber = productInfo.AdditionStockAccountNumber,
				CostOfSalesAccountNumber = productInfo.CostOfSalesAccountNumber,
				VatTypeId = additionVatTypeId,
				CustomVatTypeId = preferencesVatTypeId,
				VatRate = vatType?.Rate,
			};

			if (parsedInvoiceItem == null)
				throw new Exception("parsedInvoiceItem == null");

			// Captured before AutoFulfillParsedItem changes the line, so the log below compares
			// the parsed amount with the recomputed one.
			var expectedItemAmount = parsedInvoiceItem.ItemAmount ?? 0.0m;

			AutoFulfillParsedItem(parsedInvoiceItem);

			var price = (parsedInvoiceItem.UnitPrice ?? 0.0m);
			var itemTotals = PurchaseInvoiceItemTotals.Calculate(price, parsedInvoiceItem.DiscountItemPrice, parsedInvoiceItem.Quantity ?? 0.0m, parsedInvoiceItem.ItemAmount);
			var itemPrice = itemTotals.Price;
			var itemQuantity = itemTotals.Quantity;
			var itemDiscountAmount = itemTotals.DiscountAmount;
			var itemAmount = itemTotals.ItemAmount;
			EnsureProductAllowsFractionalQuantity(product, productInfo, inventoryData, itemQuantity);

			// A mismatch beyond the tolerance is only logged; the totals check in
			// CreatePurchaseInvoice decides whether creation fails.
			if (Math.Abs(expectedItemAmount - itemAmount) > _trivialityLimit)
			{
				_parsedPdfResult.AddLogMessage($"Item is calculated different in parsing and creation. Line {parsedInvoiceItem}{Environment.NewLine}" +
								$"ParsedItemAmount: {expectedItemAmount} At creation time price {itemPrice} * quantity {itemQuantity} - discountAmount {itemDiscountAmount} = {itemAmount}");
			}

			// Note: even a zero-rate reverse-charge VAT type (e.g. 'EU vare reverse', rate 0, EuVatRate 22) counts as reverse.
			bool isEuReverseChargeVatType = vatType?.EuVatRate is not null;
			// Lines count as VAT-exempt when the chosen type is not reverse charge and the parsed
			// invoice VAT is under 1 in absolute value. Example: VAT 0.40 makes every line exempt,
			// while VAT 0.40 with a reverse-charge type does not.
			bool exceptVat = !isEuReverseChargeVatType && Math.Abs(_parsedPdfResult.VatAmount ?? 0.0m) < 1.0m;
			_parsedPdfResult.AddLogMessage($"[VAT-DEBUG] Line {lineNo} Identifier={parsedInvoiceItem.Identifier} " +
				$"AdditionStockAccount={productInfo.AdditionStockAccountNumber} " +
				$"AccountVatType=[{DescribeVatType(additionVatType)}] " +
				$"CreditorPreferencesIsNull={_creditorCategoryPreferences == null} " +
				$"CreditorPreferences.DefaultVatTypeId={_creditorCategoryPreferences?.DefaultVatType?.Id.ToString() ?? "null"} " +
				$"CustomVatType=[{DescribeVatType(preferencesVatType)}] " +
				$"SourceVatType=[{DescribeVatType(vatType)}] " +
				$"=> FinancialData.VatTypeId={(additionVatTypeId?.ToString() ?? "null")} " +
				$"FinancialData.CustomVatTypeId={(preferencesVatTypeId?.ToString() ?? "null")} " +
				$"FinancialData.VatRate={(financialData.VatRate?.ToString() ?? "null")} " +
				$"IsEuReverseChargeVatType={isEuReverseChargeVatType} " +
				$"ParsedVatAmount={(_parsedPdfResult.VatAmount?.ToString() ?? "null")} " +
				$"=> IsExemptVat(exceptVat)={exceptVat}");

			var orgUnitId = _incomingEmailMessage.OrganizationalUnitId;
			// The location is resolved per line, but the caches make repeat products cheap.
			var stockLocation = ResolveStockLocation(orgUnitId, product.Id);

			modelUpdates.Add(BuildItemModelUpdate(lineNo, itemQuantity, itemPrice, exceptVat, itemDiscountAmount, inventoryData, financialData, productInfo, parsedInvoiceItem, stockLocation));
			return true;
		}

		/// <summary>
		/// Some suppliers send quantities that are not whole numbers (e.g. 1.128 kg). The product must allow fractional
		/// quantities or the invoice line is rejected by the application. When that is the case we ensure the product is
		/// configured accordingly before the invoice line is created.
		/// </summary>
		private void EnsureProductAllowsFractionalQuantity(Product product, ProductInfo productInfo, PurchaseDeliveryItemInventoryData inventoryData, decimal quantity)
		{
			// Nothing happens when no product is given, the product already allows fractions, or
			// the quantity is whole. Example: 1.128 truncates to 1 and so needs fractions, while
			// 2.000 equals 2 and does not.
			if (product == null || productInfo.IsFractionalQuantityAllowed || quantity == decimal.Truncate(quantity))
			{
				return;
			}

			// The service is updated only for the first line of each product; a failed update
			// throws and stops creation.
			if (_productsEnabledForFractionalQuantity.Add(product.Id))
			{
				var updateResult = _productApiServiceClient.UpdateProduct(new UpdateProductCommand
				{
					EntityId = product.Id,
					ModelUpdates = new List<IModelUpdateContract<ProductUpdateModel>>
					{
						new ChangeProductModelUpdate
						{
							IsFractionalQuantityAllowed = true.ToOptional()
						}
					}
				});

				if (updateResult.IsFailed)
				{
					throw new Exception($"Could not enable fractional quantity on product {product.Identifier} ({product.DisplayName}): {updateResult.Error.Message}");
				}

				_parsedPdfResult.AddLogMessage($"Enabled fractional quantity on product {product.Identifier} ({product.DisplayName}) so the invoice line with quantity {quantity} could be created.");
			}

			// The local copies are marked on every call, so later lines of the same product carry
			// the flag without another update.
			productInfo.IsFractionalQuantityAllowed = true;
			inventoryData.IsFractionalQuantityAllowed = true;
		}

		private IModelUpdateContract<PurchaseInvoice> BuildItemModelUpdate(int lineNo, decimal quantity, decimal price, bool exceptVat, decimal discountAmount, PurchaseDeliveryItemInventoryData inventoryData, PurchaseInvoiceItemFinancialData financialData, ProductInfo productInfo, ParsedItemResult parsedInvoiceItem, StockLocation stockLocation)
		{
			// A foreign currency selects the in-currency update, which sets PriceInCurrency
			// instead of Price; every other field is the same in both.
			if (_currencyInfo != null)
			{
				return new CreatePurchaseInvoiceItemModelUpdateInCurrency
				{
					Order = lineNo.ToOptional(),
					Quantity = quantity,
					PriceInCurrency = price,
					IsFinancialDataChangedManually = Optional.New(true),
					InventoryItemData = inventoryData,
					FinancialData = financialData,
					IsExemptVat = exceptVat,
					DiscountAmount = discountAmount,
					BypassAutomaticPriceChange = true.ToOptional(),
					SalesPrice = productInfo.SalesPrice.ToOptional(),
					ProductCannotBeBooked = parsedInvoiceItem.IsBlocked.ToOptional(),
					Location = stockLocation.ToOptional()
				};
			}

			return new CreatePurchaseInvoiceItemModelUpdate
			{
				Order = lineNo.ToOptional(),
				Quantity = quantity,
				Price = price,
				IsFinancialDataChangedManually = Optional.New(true),
				InventoryItemData = inventoryData,
				FinancialData = financialData,
				IsExemptVat = exceptVat,
				DiscountAmount = discountAmount,
				BypassAutomaticPriceChange = true.ToOptional(),
				SalesPrice = productInfo.SalesPrice.ToOptional(),
				ProductCannotBeBooked = parsedInvoiceItem.IsBlocked.ToOptional(),
				Location = stockLocation.ToOptional()
			};
		}

		/// <summary>
		/// Fills in and aligns the quantity, unit price, net price, item amount and discount of a
		/// parsed line. Example: amount 120 with no quantity or prices gives quantity 1, net 120,
		/// unit 120 and discount 0.
		/// </summary>
		private void AutoFulfillParsedItem(ParsedItemResult parsedInvoiceItem)
		{
			
			const int negativeOne = -1;
			const int one = 1;

			// A negative unit price with no quantity becomes a positive price with quantity -1.
			// Example: -50 becomes 50 × -1.
			if (parsedInvoiceItem.UnitPrice < 0.0m && parsedInvoiceItem.Quantity == null)
			{
				parsedInvoiceItem.UnitPrice = parsedInvoiceItem.UnitPrice * negativeOne;
				parsedInvoiceItem.Quantity = negativeOne;
			}

			if (parsedInvoiceItem.ItemAmount < 0.0m && parsedInvoiceItem.Quantity == null)
				parsedInvoiceItem.Quantity = negativeOne;

			// Lines matched to the empty product with a zero amount have their prices zeroed,
			// unless both are already zero.
			if (parsedInvoiceItem.Identifier == _emptyProductIdentifier &&
				(parsedInvoiceItem.ItemAmount ?? 0.0m) == 0.0m &&
				!(parsedInvoiceItem.UnitPrice == 0.0m && parsedInvoiceItem.NetPrice == 0.0m))
			{
				_parsedPdfResult.AddLogMessage($"Resetting parsed line to empty - due to match on empty product identifier {parsedInvoiceItem}. Item amounts will be sat to 0");
				parsedInvoiceItem.UnitPrice = 0.0m;
				parsedInvoiceItem.NetPrice = 0.0m;
			}

			// A zero amount with a non-zero unit price zeroes the net price, so the discount
			// computed at the end equals the unit price.
			if (parsedInvoiceItem.ItemAmount == 0.0m &&
				parsedInvoiceItem.UnitPrice != 0.0m)
			{
				parsedInvoiceItem.NetPrice = 0.0m;
			}

			// For a negative quantity the price and net price are made positive and the amount
			// negative, so only the quantity carries the sign.
			if (parsedInvoiceItem != null &&
			    parsedInvoiceItem.UnitPrice is < 0.0m &&
			    parsedInvoiceItem.Quantity is < 0.0m)
			{
				parsedInvoiceItem.UnitPrice = parsedInvoiceItem.UnitPrice * negativeOne;
			}

			if (parsedInvoiceItem != null &&
				parsedInvoiceItem.NetPrice is < 0.0m &&
				parsedInvoiceItem.Quantity is < 0.0m)
			{
				parsedInvoiceItem.NetPrice = parsedInvoiceItem.NetPrice * negativeOne;
			}

			if (parsedInvoiceItem != null &&
				parsedInvoiceItem.ItemAmount is > 0.0m &&
				parsedInvoiceItem.Quantity is < 0.0m)
			{
				parsedInvoiceItem.ItemAmount = parsedInvoiceItem.ItemAmount * negativeOne;
			}

			// A non-zero amount without a quantity counts as a single unit.
			if ((parsedInvoiceItem.ItemAmount ?? 0.0m) != 0.0m && parsedInvoiceItem.Quantity == null)
				parsedInvoiceItem.Quantity = one;

			// The net price is derived as amount ÷ quantity. Example: -25 ÷ -1 gives 25.
			if (parsedInvoiceItem!=null && 
				parsedInvoiceItem.NetPrice == null &&
				(parsedInvoiceItem.Quantity != 0.0m) && (parsedInvoiceItem.ItemAmount != 0.0m))
			{
				parsedInvoiceItem.NetPrice = (parsedInvoiceItem.ItemAmount/parsedInvoiceItem.Quantity);
			}

			if (parsedInvoiceItem.NetPrice.HasValue && !parsedInvoiceItem.UnitPrice.HasValue)
			{
				parsedInvoiceItem.UnitPrice = parsedInvoiceItem.NetPrice;
			}

			// Some creditors frequently put prices including VAT in the UnitPrice column, (in combination with no (0%) VAT tag on the invoice)
			// causing the general VAT to be applied on their line-items.
			// There is no reliable way to determine wether they are being faulty or not, but the ItemAmount should be correct regardless,
			// and Unit Price should normally equal Net Unit Price check to be able to catch those.
			if (parsedInvoiceItem.ItemAmount != 0.0m &&
			    (parsedInvoiceItem.Quantity ?? 0.0m) == 0.0m &&
			    (parsedInvoiceItem.UnitPrice != 0.0m || parsedInvoiceItem.NetPrice != 0.0m))
			{
				// Quantity is derived from amount ÷ price: the net price when it is set, else the
				// unit price less the discount. Example: amount 250 with net 100 gives quantity
				// 2.5.
				decimal? grossUnitPrice;
				if ((parsedInvoiceItem.NetPrice ?? 0.0m) == 0.0m)
				{
					var discountedNetUnitPrice = parsedInvoiceItem.UnitPrice - parsedInvoiceItem.DiscountItemPrice;
					grossUnitPrice = parsedInvoiceItem.ItemAmount / (discountedNetUnitPrice ?? 0.0m);
				}
				else
				{
					grossUnitPrice = parsedInvoiceItem.ItemAmount / parsedInvoiceItem.NetPrice;
				}

				parsedInvoiceItem.Quantity = grossUnitPrice;
			}

			// After this both fields are non-null, which the totals calculation in
			// AddAndFulfillItem relies on.
			parsedInvoiceItem.UnitPrice ??= 0.0m;
			parsedInvoiceItem.Quantity ??= 0.0m;

			// The per-unit discount always becomes unit price minus net price. Example: unit 100
			// and net 90 give a discount of 10.
			var netDiscountAmount = (parsedInvoiceItem.UnitPrice ?? 0.0m) - (parsedInvoiceItem.NetPrice ?? 0.0m);
			if(netDiscountAmount != parsedInvoiceItem.DiscountItemPrice)
				parsedInvoiceItem.DiscountItemPrice = netDiscountAmount;
		}

		/// <summary>
		/// A blank identifier is first replaced by the empty product identifier. Lookup then tries
		/// the identifier, then the trade item number, then a trimmed, case-ignoring match on any
		/// loaded product's supplier identifiers.
		/// </summary>
		private Product ResolveProduct(ParsedItemResult parsedInvoiceItem, ref bool isEmptyProduct)
		{
			if (string.IsNullOrEmpty(parsedInvoiceItem.Identifier))
			{
				parsedInvoiceItem.Identifier = _emptyProductIdentifier;
			}

			var needToResolveIdentifier = !string.IsNullOrWhiteSpace(parsedInvoiceItem.Identifier);
			var unknownProduct = !_products.TryGetValue(parsedInvoiceItem.Identifier, out var product);
            if (unknownProduct &&
                !string.IsNullOrEmpty(parsedInvoiceItem.GlobalTradeNumber))
                unknownProduct = !_productsByGlobalTradeNumber.TryGetValue(parsedInvoiceItem.GlobalTradeNumber, out product);

			if (unknownProduct)
			{
				var identifiers = new[] { parsedInvoiceItem.Identifier, parsedInvoiceItem.GlobalTradeNumber }
						.Where(x => !string.IsNullOrWhiteSpace(x))
						.Select(x => x.Trim())
						.ToHashSet(StringComparer.OrdinalIgnoreCase);

				var match = _products.Select(p => p.Value)
							  .FirstOrDefault(p => p.Suppliers.Any(sup => !string.IsNullOrWhiteSpace(sup.SupplierIdentifier) && identifiers.Contains(sup.SupplierIdentifier.Trim())));

				if (match != null)
				{
					parsedInvoiceItem.Identifier = match.Identifier;
					product = match;
					unknownProduct = false;
				}
			}

			// An unresolved identifier falls back to the unknown product; the line's identifier is
			// rewritten to it and it may be blocked from booking by setting. Without an unknown
			// product configured, this throws.
			if (needToResolveIdentifier)
			{
				if (unknownProduct)
				{
					product = _unknownProduct ?? throw new Exception(string.Format(Properties.Resource.PurchaseInvoiceFactory_ResolveProduct_Cannot_create_item_dueto_unknown_product, _unknownProductIdentifier));
					parsedInvoiceItem.Identifier = _unknownProduct.Identifier;
					parsedInvoiceItem.IsBlocked = _blockUnknownProductForBooking;
				}
			}
			else
			{
				product = _emptyProduct ?? throw new Exception("Cannot create item since empty product is not resolved: " + _emptyProductIdentifier);
				isEmptyProduct = true;
			}

			return product;
		}

		/// <summary>
		/// Only a ParsedItemResult can be empty; other item types are never skipped here.
		/// </summary>
		private static bool IsItemEmpty(ItemResult invoiceItem, ParsedItemResult parsedInvoiceItem)
		{
			return string.IsNullOrWhiteSpace(invoiceItem.Description)
					&& parsedInvoiceItem != null
					&& (parsedInvoiceItem.ItemAmount ?? 0.0m) == 0.0m
					&& (parsedInvoiceItem.NetPrice ?? 0.0m) == 0.0m
					&& (parsedInvoiceItem.UnitPrice ?? 0.0m) == 0.0m;
		}

		/// <summary>
		/// Links the line to an existing product instance by serial number. A miss or a failed call
		/// is only logged, and the line is created without an instance.
		/// </summary>
		private void BindInstanceFromSerialNumber(PurchaseDeliveryItemInventoryData inventoryData, int productId, string serialNumber)
		{
			if (string.IsNullOrWhiteSpace(serialNumber))
			{
				return;
			}

			try
			{
				var instanceResult = _productInstanceApiServiceClient.GetProductInstanceBySerialNumber(new GetProductInstanceBySerialNumberRequest
				{
					ProductId = productId,
					SerialNumber = serialNumber
				}).UnwrapValue();

				if (instanceResult.ResultCode != GetResultCode.Success)
				{
					_parsedPdfResult.AddLogMessage($"Product instance with SerialNumber '{serialNumber}' for product Id {productId} was not found. Line created without instance reference.");
					return;
				}

				inventoryData.InstanceId = instanceResult.UnwrapValue().Id;
			}
			catch (Exception ex)
			{
				_parsedPdfResult.AddLogMessage($"Lookup of product instance with SerialNumber '{serialNumber}' for product Id {productId} failed: {ex.Message}. Line created without instance reference.");
			}
		}

		/// <summary>
		/// A blank description takes the product's display name. Otherwise the description is kept,
		/// prefixed with the identifier when the flag passed in (the caller passes isEmptyProduct)
		/// is set.
		/// </summary>
		private PurchaseDeliveryItemInventoryData GetInventoryData(ItemResult invoiceItem, Product product, ProductInfo productInfo, bool isUnknownProduct)
		{
			var identifier = invoiceItem is ParsedItemResult parsedItem ? parsedItem.Identifier : string.Empty;
			string description = string.IsNullOrWhiteSpace(invoiceItem.Description)
								? product.DisplayName
								: (isUnknownProduct && !string.IsNullOrWhiteSpace(identifier) ? identifier + " " : "") + invoiceItem.Description;

			return new PurchaseDeliveryItemInventoryData
			{
				ProductIdentifier = product.Identifier,
				ProductId = product.Id,
				ProductKind = product.Kind,
				ShouldBeBookedStandalone = productInfo.ShouldBeBookedStandalone,
				DisplayName = description,
				IsFractionalQuantityAllowed = productInfo.IsFractionalQuantityAllowed,
				IsCustomDisplayNameAllowed = productInfo.AllowCustomDisplayName,
				IsPriceChangeAllowed = productInfo.IsPriceChangeAllowed,
				IsUserDefinedPriceAllowed = productInfo.IsUserDefinedPriceAllowed,
				IsFinancialAccountChangeAllowed = productInfo.IsFinancialAccountChangeAllowed,
				IsProductInstanceRequired = productInfo.IsInstanceRequired,
				InstanceRequirement = _requireInstance ? InstanceRequirementOnPurchaseKind.OneInstancePerLine : InstanceRequirementOnPurchaseKind.None,
			};
		}

		/// <summary>
		/// Throws InvalidOperationException naming the missing account number.
		/// </summary>
		private FinancialAccount GetAccountByNumber(int accountNumber)
		{
			if (!_financialAccounts.TryGetValue(accountNumber, out var financialAccount))
			{
				throw new InvalidOperationException($"{nameof(FinancialAccount)} with {nameof(FinancialAccount.Number)} = {accountNumber} does not exists");
			}

			return financialAccount;
		}

		/// <summary>
		/// Currency texts treated as the home currency, with case ignored; they send
		/// ResolveCurrency to the creditor preferences instead of a code lookup.
		/// </summary>
		private static readonly HashSet<string> DkkAliases = new(StringComparer.OrdinalIgnoreCase) { "DKK", "DKR", "KR", "KR." };

		/// <summary>
		/// ISO codes with a known currency system name, so FindCurrencyByCode can try a direct
		/// lookup before scanning every currency.
		/// </summary>
		private static readonly Dictionary<string, string> IsoToSystemName = new(StringComparer.OrdinalIgnoreCase)
		{
			{ "DKK", "danish_krone" },
			{ "EUR", "euro" },
			{ "USD", "USD" }
		};

		/// <summary>
		/// Substrings that mark an item description as freight, matched with case ignored in
		/// ShippingCostIsCoveredByItemLine.
		/// </summary>
		private static readonly string[] FreightDescriptionKeywords = new[]
		{
			"fragt", "freight", "transport", "forsendelse", "porto", "shipping"
		};

		/// <summary>
		/// Returns null for the default currency or when no currency can be found from preferences.
		/// It throws for an unregistered code or a missing exchange rate; otherwise it returns the
		/// currency id with the rate for the invoice date.
		/// </summary>
		private CurrencyInfo ResolveCurrency()
		{
			var invoiceCurrency = _parsedPdfResult.Currency?.Trim();

			Currency currency;
			// An empty or home-currency text defers to the creditor preferences; with no preferred
			// currency, the invoice stays in the default currency.
			if (string.IsNullOrEmpty(invoiceCurrency) || DkkAliases.Contains(invoiceCurrency))
			{
				currency = ResolveCurrencyFromPreferences();
				if (currency == null)
				{
					return null;
				}
			}
			else
			{
				currency = FindCurrencyByCode(invoiceCurrency);
				if (currency == null)
				{
					throw new InvalidOperationException(
						string.Format(Qualara.SyncTool.Properties.Resource.CurrencyNotRegistered, invoiceCurrency));
				}
			}

			// Resolving to the default currency, whether by code or by preference, also means no
			// conversion.
			if (currency.IsDefault)
			{
				return null;
			}

			// Without a parsed invoice date, today's rate is used.
			var invoiceDate = _parsedPdfResult.InvoiceDate ?? DateTimeOffset.Now;

			var exchangeRateResult = _currencyConvertApiServiceClient
				.GetExchangeRateForDate(new GetExchangeRateForDateRequest
				{
					ForeignCurrencyId = currency.Id,
					Date = invoiceDate
				})
				.UnwrapValue();

			if (exchangeRateResult.ResultCode != GetResultCode.Success)
			{
				throw new InvalidOperationException(
					string.Format(
						Qualara.SyncTool.Properties.Resource.NoExchangeRateDefined,
						currency.DisplayName + " (" + invoiceCurrency + ")",
						invoiceDate));
			}

			var exchangeRate = exchangeRateResult.UnwrapValue();

			return new CurrencyInfo
			{
				CurrencyId = currency.Id,
				Rate = exchangeRate.Rate
			};
		}

		/// <summary>
		/// Returns null when no currency is preferred or the preferred id cannot be fetched.
		/// </summary>
		private Currency ResolveCurrencyFromPreferences()
		{
			var prefCurrencyId = _creditorCategoryPreferences?.CurrencyId;
			if (!prefCurrencyId.HasValue)
			{
				return null;
			}

			var result = _currencyApiServiceClient.GetCurrency(new GetCurrencyRequest { Id = prefCurrencyId.Value }).UnwrapValue();

			return result.ResultCode == GetResultCode.Success ? result.UnwrapValue() : null;
		}

		/// <summary>
		/// Tries the mapped system name first, then scans all currencies by system name and then by
		/// display name, with case ignored. Returns null when nothing matches.
		/// </summary>
		private Currency FindCurrencyByCode(string code)
		{
			if (IsoToSystemName.TryGetValue(code, out var systemName))
			{
				var result = _currencyApiServiceClient.GetCurrencyBySystemName(new GetCurrencyBySystemNameRequest { SystemName = systemName }).UnwrapValue();
				if (result.ResultCode == GetResultCode.Success)
				{
					return result.UnwrapValue();
				}
			}

			var currencies = _currencyApiServiceClient.GetCurrencies(new GetCurrenciesRequest())
				.UnwrapValues().ToList();

			return currencies.FirstOrDefault(c => string.Equals(c.SystemName, code, StringComparison.OrdinalIgnoreCase))
				?? currencies.FirstOrDefault(c => string.Equals(c.DisplayName, code, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Converts as amount × rate ÷ 100, rounded to 2 decimals with midpoints away from zero.
		/// Example: 100 at rate 745 gives 745.00. A null rate counts as 100 and leaves the amount
		/// unchanged.
		/// </summary>
		private decimal? ToBaseCurrency(decimal? foreignAmount)
		{
			if (foreignAmount == null || _currencyInfo == null)
			{
				return foreignAmount;
			}

			var rate = _currencyInfo.Rate ?? 100m;

			return Math.Round(foreignAmount.Value * rate / 100m, 2, MidpointRounding.AwayFromZero);
		}

		#endregion
	}
}
