/*
 * Creates demo sales invoices in bulk through the invoice service. Create opens a token scope,
 * then InitLookups resolves the active organizational unit, the currency, the financial accounts
 * and the VAT types, and fills the customer and product caches from identifiers found in the
 * input. TryCreateInvoice then builds one list of model updates per invoice and sends it in a
 * single create-and-reserve command. The lookups live in instance fields shared by these steps, so
 * InitLookups must run before any invoice is built. Failures are collected as error strings rather
 * than thrown, and the result carries counts, descriptors and errors.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Paging.Util;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Tokens;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;

namespace Qualara.SyncTool.Ai.DemoData;

/// <summary>
/// Cached lookups are instance state: customer and product entries added in one Create call are not
/// cleared and remain for later calls on the same instance.
/// </summary>
public sealed class DemoSalesInvoiceCreator
{
    private readonly ModelController _modelController;
    private readonly IInvoiceApiServiceClient _invoiceApiServiceClient;
    private readonly IActorApiServiceClient _actorApiServiceClient;
    private readonly IProductApiServiceClient _productApiServiceClient;
    private readonly IFinancialAccountApiServiceClient _financialAccountApiServiceClient;
    private readonly IVatTypeApiServiceClient _vatTypeApiServiceClient;
    private readonly IOrganizationalUnitApiServiceClient _organizationalUnitApiServiceClient;
    private readonly ICurrencyApiServiceClient _currencyApiServiceClient;

    /// <summary>
    /// Zero means the organizational unit was not resolved; TryCreateInvoice checks for it and
    /// skips every invoice.
    /// </summary>
    private int _organizationalUnitId;
    /// <summary>
    /// Keyed by product identifier, holding the account numbers, VAT data and flags that each
    /// invoice line copies.
    /// </summary>
    private readonly Dictionary<string, ResolvedProduct> _products = new();
    private readonly Dictionary<string, SalesActorDescriptor> _customers = new();
    /// <summary>
    /// Keyed by account number and holding only non-deleted accounts; BuildProductCache uses it to
    /// find the VAT type of a sales account.
    /// </summary>
    private Dictionary<int, FinancialAccount> _financialAccounts = new();
    private Dictionary<int, VatType> _vatTypes = new();
    /// <summary>
    /// Null when no currency matches CurrencyCode; the null id is still sent in each currency
    /// update.
    /// </summary>
    private int? _currencyId;

    public DemoSalesInvoiceCreator(ModelController modelController)
    {
        // All service clients are resolved once here from the controller, so the controller must
        // already be able to supply them.
        _modelController = modelController ?? throw new ArgumentNullException(nameof(modelController));
        _invoiceApiServiceClient = _modelController.Resolve<IInvoiceApiServiceClient>();
        _actorApiServiceClient = _modelController.Resolve<IActorApiServiceClient>();
        _productApiServiceClient = _modelController.Resolve<IProductApiServiceClient>();
        _financialAccountApiServiceClient = _modelController.Resolve<IFinancialAccountApiServiceClient>();
        _vatTypeApiServiceClient = _modelController.Resolve<IVatTypeApiServiceClient>();
        _organizationalUnitApiServiceClient = _modelController.Resolve<IOrganizationalUnitApiServiceClient>();
        _currencyApiServiceClient = _modelController.Resolve<ICurrencyApiServiceClient>();
    }

    /// <summary>
    /// Matched against a currency's SystemName, not its display name.
    /// </summary>
    private const string CurrencyCode = "danish_krone";
    private const decimal CurrencyRate = 100m;

    /// <summary>
    /// The sales and discount account numbers fall back to 0 when the category has no properties
    /// for the active unit; the VAT fields stay null when no VAT type was found.
    /// </summary>
    private sealed record ResolvedProduct(
        int ProductId,
        string ProductIdentifier,
        int SaleFinancialAccountNumber,
        int DiscountAccountNumber,
        int? VatAccountNumber,
        decimal? VatRate,
        int? UsedVatFinancialAccountNumber,
        decimal? UsedVatRate,
        decimal? CostPrice,
        bool AllowCustomDisplayName,
        bool IsPriceChangeAllowed,
        bool IsFractionalQuantityAllowed,
        bool IsInstanceRequired);

    /// <summary>
    /// Returns counts of created invoices and written lines, plus one descriptor per created
    /// invoice that has an identifier and a customer actor id.
    /// </summary>
    public DemoSalesCreationResult Create(IReadOnlyList<DemoSalesInvoice> invoices)
    {
        var errors = new List<string>();
        var descriptors = new List<DemoSalesInvoiceDescriptor>();
        // An empty batch returns at once, without a token scope or any service call.
        if (invoices.Count == 0)
        {
            return new DemoSalesCreationResult(0, 0, descriptors, errors);
        }

        // Every service call below runs inside this token scope; it ends when the using block
        // exits, including on the early return path.
        using (TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token))
        {
            _modelController.Model.Information = string.Format(Resource.StatusCreatingDemoSalesInvoices, invoices.Count);

            // Lookup problems are only recorded in errors; the loop still runs and skips invoices
            // whose data is missing.
            InitLookups(invoices, errors);

            int invoicesCreated = 0;
            int linesWritten = 0;
            int processed = 0;
            foreach (var invoice in invoices)
            {
                var lines = TryCreateInvoice(invoice, descriptors, errors);
                // A null result means the invoice was skipped or failed, and its error, if any, is
                // already in errors.
                if (lines.HasValue)
                {
                    invoicesCreated++;
                    linesWritten += lines.Value;
                }

                processed++;
                // Progress is reported every 25 invoices and once at the end; for 60 invoices it
                // updates at 25, 50 and 60.
                if (processed % 25 == 0 || processed == invoices.Count)
                {
                    _modelController.Model.Information = string.Format(Resource.StatusCreatingDemoSalesInvoicesProgress, processed, invoices.Count);
                }
            }

            return new DemoSalesCreationResult(invoicesCreated, linesWritten, descriptors, errors);
        }
    }

    private void InitLookups(IReadOnlyList<DemoSalesInvoice> invoices, List<string> errors)
    {
        // ActiveSessionInfo may be null here, giving a null name that matches no unit's
        // DisplayName exactly.
        var ouName = _modelController.ActiveSessionInfo?.OrganizationalUnit;
        var ou = _organizationalUnitApiServiceClient.GetOrganizationalUnits(new GetOrganizationalUnitsRequest()).UnwrapValue()
            .FirstOrDefault(it => it.DisplayName == ouName);
        if (ou == null)
        {
            // Returning here leaves every cache empty and the unit id at zero, so this is the only
            // error the batch reports.
            errors.Add($"Could not resolve the active organizational unit '{ouName}' — no sales invoices were created.");
            return;
        }
        _organizationalUnitId = ou.Id;

        var currency = _currencyApiServiceClient.GetCurrencies(new GetCurrenciesRequest()).UnwrapValues()
            .FirstOrDefault(it => it.SystemName == CurrencyCode);
        _currencyId = currency?.Id;

        // Failed and deleted entries are dropped first; ToDictionary throws if two remaining
        // accounts share a number.
        _financialAccounts = _financialAccountApiServiceClient.GetFinancialAccounts(new GetFinancialAccountsRequest { OrganizationalUnitId = Optional.New(_organizationalUnitId) })
            .UnwrapValue()
            .Where(it => it.IsSuccess())
            .Select(it => it.UnwrapValue())
            .Where(it => !it.IsDeleted)
            .ToDictionary(it => it.Number, it => it);

        // Holds every VAT type by id, not only those used by the accounts loaded above.
        _vatTypes = _vatTypeApiServiceClient.GetAllVatTypes(new GetAllVatTypesRequest()).UnwrapValue()
            .ToDictionary(it => it.Id, it => it);

        BuildCustomerCache(invoices);
        BuildProductCache(invoices);
    }

    /// <summary>
    /// The customer cache is keyed by the customer identifier, populated via GetActorsByIdentifiers scoped to the Customer role.
    /// </summary>
    private void BuildCustomerCache(IReadOnlyList<DemoSalesInvoice> invoices)
    {
        // Distinct identifiers let one request cover all invoices, whatever the number of invoices
        // per customer.
        var identifiers = invoices.Select(it => it.CustomerIdentifier).Distinct().ToList();
        var result = _actorApiServiceClient.GetActorsByIdentifiers(new GetActorsByIdentifiersRequest
        {
            Identifiers = identifiers,
            PropertiesToLoad = ActorProperties.FieldSet,
            RoleSystemName = "Customer"
        }).UnwrapValue();
        // Only successful lookups are cached; a customer that fails here makes TryCreateInvoice
        // skip each of that customer's invoices.
        foreach (var entry in result.Where(it => it.ResultCode == Qualara.Core.Contract.Api.Response.Result.GetResultCode.Success).ToDictionary(it => it.Key, it => it.UnwrapValue()))
        {
            var (identification, actor) = entry;
            _customers[identification] = new SalesActorDescriptor
            {
                ActorId = actor.Id,
                Identification = identification,
                OrganizationIdentifier = actor.OrganizationFieldset?.OrganizationalIdentifier,
                FullName = actor.ActorText
            };
        }
    }

    /// <summary>
    /// Resolves the account numbers, VAT data, cost price and product flags needed for each sales item from the product
    /// category's overridable properties, the VAT type of the sales account, the product's overridable properties and the
    /// product info.
    /// </summary>
    private void BuildProductCache(IReadOnlyList<DemoSalesInvoice> invoices)
    {
        // Identifiers come from every line of every invoice, with duplicates removed, so each
        // product is fetched once.
        var identifiers = invoices.SelectMany(it => it.Lines).Select(it => it.ProductIdentifier).Distinct().ToList();
        // Each page request carries the same identifier filter; only offset and count change from
        // page to page.
        GetProductPageRequest CreateProductPageRequest(PageArgs pageArgs)
        {
            return new GetProductPageRequest
            {
                Identifiers = identifiers.ToOptionalIList(),
                Offset = pageArgs.Offset,
                Count = pageArgs.Count,
                PropertiesToLoad = ProductProperties.Product.ToOptional(),
                PageEntryPropertiesToLoad = ProductPageEntryProperties.OverridableProperties.ToOptional()
            };
        }

        IPageResult<ProductPageEntry> GetProductPage(GetProductPageRequest request)
        {
            return _productApiServiceClient.GetProductPage(request).UnwrapValue();
        }

        // Pages are fetched one after another until all entries for the identifiers have been
        // read.
        var productPageEntries = EntityByPageRetriever.GetByPages<GetProductPageRequest, ProductPageEntry>(CreateProductPageRequest, GetProductPage);
        foreach (var entry in productPageEntries)
        {
            // Only the category properties for the active organizational unit count; the first
            // match is used.
            var productCategoryProps = entry.Product.Category?
                .OverridableProperties?
                .FirstOrDefault(it => it.OrganizationalUnitId == _organizationalUnitId)?.Item;

            int? saleFinancialAccountNumber = productCategoryProps?.SalesAccountNumber;
            int? discountAccountNumber = productCategoryProps?.DiscountAccountNumber;

            int? vatAccountNumber = null;
            decimal? vatRate = null;
            int? usedVatFinancialAccountNumber = null;
            decimal? usedVatRate = null;

            // VAT data is filled only if the whole chain resolves: sales account number, account
            // in the cache, a VAT type id on that account, and that VAT type in the cache.
            if (saleFinancialAccountNumber.HasValue
                && _financialAccounts.TryGetValue(saleFinancialAccountNumber.Value, out var saleAccount)
                && saleAccount.VatTypeId.HasValue
                && _vatTypes.TryGetValue(saleAccount.VatTypeId.Value, out var vatType))
            {
                vatAccountNumber = vatType.Account?.Number;
                vatRate = vatType.Rate;
                usedVatFinancialAccountNumber = vatType.UsedVatAccount?.Number;
                // The used-VAT rate equals the VAT type's rate, but only when a used-VAT account
                // exists; otherwise it stays null.
                usedVatRate = vatType.UsedVatAccount == null ? null : vatType.Rate;
            }

            // One extra call per product; when no info is returned, the four flags below default
            // to false.
            var detail = _productApiServiceClient.GetProductInfo(new GetProductInfoRequest { Id = entry.Product.Id }).UnwrapValue().GetValueOrDefault();

            // A second entry with the same identifier overwrites the first.
            _products[entry.Product.Identifier] = new ResolvedProduct(
                ProductId: entry.Product.Id,
                ProductIdentifier: entry.Product.Identifier,
                SaleFinancialAccountNumber: saleFinancialAccountNumber ?? 0,
                DiscountAccountNumber: discountAccountNumber ?? 0,
                VatAccountNumber: vatAccountNumber,
                VatRate: vatRate,
                UsedVatFinancialAccountNumber: usedVatFinancialAccountNumber,
                UsedVatRate: usedVatRate,
                CostPrice: entry.OverridableProperties?.Value?.CostPrice,
                AllowCustomDisplayName: detail?.AllowCustomDisplayName ?? false,
                IsPriceChangeAllowed: detail?.IsPriceChangeAllowed ?? false,
                IsFractionalQuantityAllowed: detail?.IsFractionalQuantityAllowed ?? false,
                IsInstanceRequired: detail?.IsInstanceRequired ?? false);
        }
    }

    /// <summary>
    /// Creates one invoice through a single CreateInvoiceAndReserve call: it sets the customer, the currency (rate 100)
    /// and the invoice date, and adds one item per line with its financial and inventory data.
    /// A single invoice's failure is recorded and never aborts the batch.
    /// </summary>
    private int? TryCreateInvoice(DemoSalesInvoice invoice, List<DemoSalesInvoiceDescriptor> descriptors, List<string> errors)
    {
        // Zero means InitLookups failed; its error is already recorded, so none is added per
        // invoice.
        if (_organizationalUnitId == 0)
        {
            return null;
        }

        if (!_customers.TryGetValue(invoice.CustomerIdentifier, out var customer))
        {
            errors.Add($"Customer '{invoice.CustomerIdentifier}' could not be resolved — invoice skipped.");
            return null;
        }

        // The customer, currency and invoice date updates come first, followed by one item update
        // per line in input order.
        var modelUpdates = new List<IModelUpdateContract<InvoiceModificationContext>>
        {
            new SetInvoiceCustomerDataModelUpdate { CustomerDescriptor = customer.ToOptionalNullableRefType() },
            new ChangeInvoiceCurrencyModelUpdate
            {
                Currency = new Qualara.Financial.Web.ServiceClients.CurrencyInfo
                {
                    CurrencyId = _currencyId,
                    Rate = CurrencyRate
                }
            },
            new ChangeInvoiceModelUpdate
            {
                InvoiceDate = Optional.New<DateTimeOffset?>(invoice.InvoiceDate)
            }
        };

        // Item order starts at 1 and follows the order of the lines, so a three-line invoice gets
        // orders 1, 2 and 3.
        int order = 1;
        foreach (var line in invoice.Lines)
        {
            // One unknown product skips the whole invoice, so no invoice is ever sent with part of
            // its lines.
            if (!_products.TryGetValue(line.ProductIdentifier, out var product))
            {
                errors.Add($"Product '{line.ProductIdentifier}' could not be resolved — invoice for '{invoice.CustomerIdentifier}' skipped.");
                return null;
            }

            modelUpdates.Add(new CreateInvoiceItemModelUpdate
            {
                FinancialData = new SalesItemFinancialData
                {
                    VatRate = product.VatRate,
                    DiscountAccountNumber = product.DiscountAccountNumber,
                    UsedVatRate = product.UsedVatRate,
                    VatAccountNumber = product.VatAccountNumber,
                    SaleFinancialAccountNumber = product.SaleFinancialAccountNumber,
                    UsedVatFinancialAccountNumber = product.UsedVatFinancialAccountNumber
                },
                Order = order++,
                Price = (decimal)line.Price,
                IsExemptVat = Optional.New(false),
                Quantity = (decimal)line.Quantity,
                InventoryItemData = new SalesItemInventoryData
                {
                    ProductId = product.ProductId,
                    ProductIdentifier = product.ProductIdentifier,
                    DisplayName = line.DisplayName,
                    ProductKind = ProductKind.Stock,
                    IsCustomDisplayNameAllowed = product.AllowCustomDisplayName,
                    IsPriceChangeAllowed = product.IsPriceChangeAllowed,
                    IsFractionalQuantityAllowed = product.IsFractionalQuantityAllowed,
                    IsUserDefinedPriceAllowed = product.IsPriceChangeAllowed,
                    CostPrice = product.CostPrice,
                    IsProductInstanceRequired = product.IsInstanceRequired
                },
                ManualDiscountAmount = 0m
            });
        }

        var result = _invoiceApiServiceClient.CreateInvoiceAndReserve(new CreateInvoiceAndReserveCommand
        {
            MarkHistorical = Optional.New(false),
            OrganizationalUnitId = Optional.New(_organizationalUnitId),
            ModelUpdates = modelUpdates
        });

        // A failed call is a service-level error; a call that succeeds can still carry a
        // non-success code, which is checked next.
        if (result.IsFailed)
        {
            errors.Add($"Invoice for '{invoice.CustomerIdentifier}' failed: {result.Error}");
            return null;
        }

        var createResult = result.UnwrapValue();
        // FailedToAllocateOnStock still counts as created: the invoice exists even though stock
        // could not be allocated.
        if (createResult.Code != CreateInvoiceResultCode.Success && createResult.Code != CreateInvoiceResultCode.FailedToAllocateOnStock)
        {
            errors.Add($"Invoice for '{invoice.CustomerIdentifier}' was not created (code {createResult.Code}).");
            return null;
        }

        var identifier = createResult.Invoice?.InvoiceIdentifier;
        // Without an invoice identifier or customer actor id, no descriptor is added, but the
        // invoice and its lines are still counted.
        if (!string.IsNullOrEmpty(identifier) && customer.ActorId != null)
        {
            // The total is rounded to cents with midpoints away from zero; one line of quantity 1
            // at price 10.005 gives 10.01.
            var total = decimal.Round(invoice.Lines.Sum(it => (decimal)it.Quantity * (decimal)it.Price), 2, MidpointRounding.AwayFromZero);
            descriptors.Add(new DemoSalesInvoiceDescriptor(identifier, customer.ActorId.Value, invoice.InvoiceDate, total));
        }
        // Returns the number of input lines, which is one item per line.
        return invoice.Lines.Count;
    }
}
