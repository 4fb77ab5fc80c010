/*
 * Reads financial line items from data records and fills their blank account, VAT and cost fields
 * from accounting and inventory services. Init loads active financial accounts by number, VAT
 * types by id and product locations by display name. For each record, GetSourceData fills one
 * external item. For a batch of items, FetchProductInstances and FetchProducts then look up
 * instances and products by identifier. FetchProducts reads the dictionaries that Init filled, so
 * Init must run first. Products are kept in a cache that grows across batches. A currency helper
 * matches a code by system name, then by ISO code.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Paging.Util;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.InvoiceItemsImportAction;
using Qualara.SyncTool.Actions.ProductLocationsImportAction;
using Qualara.SyncTool.Actions.ProductsImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using SkiaSharp;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Qualara.SyncTool.Actions.BaseFinancialAction;

public abstract class BaseFinancialItemsImport<TExternalBaseFinancialItem, TBaseFinancialItem> : BaseEntityImportV2<TExternalBaseFinancialItem, TBaseFinancialItem, BaseModificationInfo, BaseOleDbImportOptions>
  where TExternalBaseFinancialItem : ExternalBaseFinancialItem, new()
{
  protected readonly IProductInstanceApiServiceClient _productInstanceApiService;
  protected readonly IProductApiServiceClient _productApiService;
  protected readonly IFinancialAccountApiServiceClient _financialAccountApiServiceClient;
  protected readonly IProductLocationApiServiceClient _productLocationApiServiceClient;
  protected readonly IVatTypeApiServiceClient _vatTypeApiServiceClient;
  protected readonly ProductLocationsService _productLocationsService;

  /// <summary>
  /// Keyed by account number; FetchProducts uses it to find the VAT type of an item's sales
  /// account.
  /// </summary>
  protected Dictionary<int, FinancialAccount> _financialAccounts;
  protected Dictionary<int, VatType> _vatTypes;
  /// <summary>
  /// Replaced on every FetchProductInstances call, so it only holds the current batch's instances.
  /// </summary>
  protected Dictionary<string, ProductInstance> _productInstances;
  /// <summary>
  /// Keyed by display name; when several locations share a name, the last one in the service's
  /// order wins.
  /// </summary>
  protected Dictionary<string, ProductLocation> _productLocations;
  /// <summary>
  /// Only ever added to, so it acts as a cache: FetchProducts requests only identifiers not already
  /// present.
  /// </summary>
  protected Dictionary<string, ProductPageEntry> _products = new();
  /// <summary>
  /// Fallback product for items whose own product is not found; while it is null, no fallback
  /// applies.
  /// </summary>
  protected ExternalInvoiceItem _textProduct;

  protected BaseFinancialItemsImport(ModelController modelController, BaseOleDbImportOptions? importOptions = null)
    : base(modelController, importOptions)
  {
    _productInstanceApiService = AppContainer.Resolve<IProductInstanceApiServiceClient>();
    _productApiService = AppContainer.Resolve<IProductApiServiceClient>();
    _financialAccountApiServiceClient = AppContainer.Resolve<IFinancialAccountApiServiceClient>();
    _vatTypeApiServiceClient = AppContainer.Resolve<VatTypeApiServiceClient>();
    _productLocationApiServiceClient = AppContainer.Resolve<ProductLocationApiServiceClient>();
    _productLocationsService = AppContainer.Resolve<ProductLocationsService>();
  }

  protected override void Init()
  {
    base.Init();

    // Failed per-account results and deleted accounts are dropped, so no VAT data can come from a
    // deleted account.
    var results = _financialAccountApiServiceClient.GetFinancialAccounts(new GetFinancialAccountsRequest
    {
      OrganizationalUnitId = Optional.New(OrganizationalUnitId)
    }).UnwrapValue();

    var activeAccounts = results
      .Where(res => res.IsSuccess())
      .Select(res => res.UnwrapValue())
      .Where(res => !res.IsDeleted);

    // ToDictionary throws if two active accounts share a number.
    _financialAccounts = activeAccounts.ToDictionary(r => r.Number, r => r);
    _vatTypes = _vatTypeApiServiceClient.GetAllVatTypes(new GetAllVatTypesRequest()).UnwrapValue().ToDictionary(vt => vt.Id, vt => vt);
    // Grouping first avoids a duplicate-key exception; two locations both named "Main" leave only
    // the later one.
    _productLocations = _productLocationsService.GetAllLocationsForOrganizationalUnit(OrganizationalUnitId).GroupBy(pl => pl.DisplayName).ToDictionary(pl => pl.Key, pl => pl.Last());
  }

  /// <summary>
  /// Fills the given item from the current record and returns the raw item order, which is null
  /// when the column is empty, while the item itself stores 0.
  /// </summary>
  protected static int? GetSourceData(IDataRecord reader, TExternalBaseFinancialItem externalBaseFinancialItem)
  {
    var itemOrder = reader.GetIntOrNull(BaseFinancialItemImportAction.ItemOrder);

    externalBaseFinancialItem.ItemOrder = itemOrder.GetValueOrDefault();
    // A missing display name becomes "n/a".
    externalBaseFinancialItem.DisplayName = reader.GetStringOrDefault(BaseFinancialItemImportAction.DisplayName, "n/a");
    externalBaseFinancialItem.LocationDisplayName = reader.GetStringOrNull(BaseFinancialItemImportAction.LocationDisplayName);
    externalBaseFinancialItem.ProductIdentifier = reader.GetStringOrNull(BaseFinancialItemImportAction.ProductIdentifier).FixNotValidIdentifierChars();
    externalBaseFinancialItem.ProductDisplayName = reader.GetStringOrNull(BaseFinancialItemImportAction.ProductDisplayName);
    externalBaseFinancialItem.InstanceIdentifier = reader.GetStringOrNull(BaseFinancialItemImportAction.InstanceIdentifier);
    externalBaseFinancialItem.ProductKind = reader.GetStringOrNull(BaseFinancialItemImportAction.ProductKind);

    externalBaseFinancialItem.InstanceIdentifier = reader.GetStringOrNull(BaseFinancialItemImportAction.InstanceIdentifier);
    externalBaseFinancialItem.UsedVatRate = reader.GetDecimalOrNull(BaseFinancialItemImportAction.UsedVatRate);
    externalBaseFinancialItem.VatRate = reader.GetDecimalOrNull(BaseFinancialItemImportAction.VatRate);
    externalBaseFinancialItem.Price = reader.GetDecimalOrDefault(BaseFinancialItemImportAction.Price, null);
    externalBaseFinancialItem.CostPrice = reader.GetDecimalOrNull(BaseFinancialItemImportAction.CostPrice, 2);
    externalBaseFinancialItem.Quantity = reader.GetDecimalOrDefault(BaseFinancialItemImportAction.Quantity, null, 3);
    // Moves a negative sign from price to quantity: price -10 with quantity 2 becomes price 10
    // with quantity -2, keeping the line total at -20; when both are negative, nothing changes.
    if (externalBaseFinancialItem.Price < 0 && externalBaseFinancialItem.Quantity > 0)
    {
      externalBaseFinancialItem.Price *= -1;
      externalBaseFinancialItem.Quantity *= -1;
    }

    externalBaseFinancialItem.ManualDiscountAmount = reader.GetDecimalOrNull(BaseFinancialItemImportAction.ManualDiscountAmount);
    externalBaseFinancialItem.ContraAccountAccountNumber = reader.GetIntOrNull(BaseFinancialItemImportAction.ContraAccountAccountNumber);
    externalBaseFinancialItem.DiscountAccountNumber = reader.GetIntOrNull(BaseFinancialItemImportAction.DiscountAccountNumber);
    externalBaseFinancialItem.SaleFinancialAccountNumber = reader.GetIntOrNull(BaseFinancialItemImportAction.SaleFinancialAccountNumber);
    externalBaseFinancialItem.UsedVatFinancialAccountNumber = reader.GetIntOrNull(BaseFinancialItemImportAction.UsedVatFinancialAccountNumber);
    externalBaseFinancialItem.VatAccountNumber = reader.GetIntOrNull(BaseFinancialItemImportAction.VatAccountNumber);
    externalBaseFinancialItem.IsExemptVat = reader.GetBooleanOrNull(BaseFinancialItemImportAction.IsExemptVat);

    return itemOrder;
  }

  /// <summary>
  /// Sends one request for the distinct non-empty instance identifiers, or none when there are
  /// none. Failed lookups are skipped, so missing instances are simply absent keys.
  /// </summary>
  protected void FetchProductInstances(List<TExternalBaseFinancialItem> sourceList)
  {
    var identifiersToFetch = sourceList
      .Where(sl => !string.IsNullOrEmpty(sl.InstanceIdentifier))
      .Select(sl => sl.InstanceIdentifier!)
      .ToList()
      .Distinct()
      .ToList();

    _productInstances = identifiersToFetch.Any()
      ? _productInstanceApiService.GetProductInstancesByIdentifiers(new GetProductInstancesByIdentifiersRequest
        {
          Identifiers = identifiersToFetch.ToList()
        })
        .UnwrapValue()
        .Where(res => res.ResultCode == GetResultCode.Success)
        .Select(r => r.UnwrapValue())
        .ToDictionary(pi => pi.Identifier)
      : new Dictionary<string, ProductInstance>();
  }

  protected void FetchProducts(List<TExternalBaseFinancialItem> sourceList)
  {
    // Only identifiers missing from the cache are requested, which keeps repeat batches from
    // refetching products.
    var productsToFetch = sourceList.Any()
      ? sourceList
        .Where(sl => !string.IsNullOrEmpty(sl.ProductIdentifier))
        .Where(sl => !_products.ContainsKey(sl.ProductIdentifier!))
        .Select(sl => sl.ProductIdentifier!)
        .Distinct()
        .ToList()
      : new List<string>();
    // Entries already cached are filtered out again so AddRange can't hit an existing key; paging
    // keeps each request to one page.
    var fetchedProducts = (productsToFetch.Any()
        ? EntityByPageRetriever
          .GetByPages(pageArgs => new GetProductPageRequest
              {
                Identifiers = productsToFetch.ToOptionalIList(),
                Offset = pageArgs.Offset,
                Count = pageArgs.Count,
                PropertiesToLoad = ProductProperties.Product.ToOptional(),
                PageEntryPropertiesToLoad = ProductPageEntryProperties.OverridableProperties.ToOptional()
              },
              r => _productApiService.GetProductPage(r).UnwrapValue())
          .ToDistinctList(ppe => ppe)
          .ToDictionary(ppe => ppe.Product.Identifier, ppe => ppe)
        : new Dictionary<string, ProductPageEntry>())
      .Where(fp => !_products.ContainsKey(fp.Key));


    _products.AddRange(fetchedProducts);

    // Runs over every item in the batch, including items whose products were cached earlier.
    foreach (var item in sourceList)
    {
      var productEntry = ProductEntryOf(item.ProductIdentifier) ?? ProductEntryOf(_textProduct?.ProductIdentifier);
      if (productEntry is not null)
      {
        // Category settings overridden for this organizational unit, or null when none exist.
        var ouProps = productEntry.Product.Category.OverridableProperties
          .FirstOrDefault(it => it.OrganizationalUnitId == OrganizationalUnitId)?.Item;

        // The ??= assignments fill blanks only, so values read from the record always win.
        item.SaleFinancialAccountNumber ??= ouProps?.SalesAccountNumber;
        // This runs after the sales account is filled because, without unit settings, the discount
        // account falls back to that sales account; with settings, it takes their discount
        // account, even if that is null.
        item.DiscountAccountNumber ??= ouProps is not null ? ouProps.DiscountAccountNumber : item.SaleFinancialAccountNumber;
        // Default cost price from product, whatever the sales account and its VAT type
        var productCosting = productEntry.OverridableProperties?.Value;
        item.CostPrice ??= productCosting?.CostPrice;
        // Get VAT from acounting
        if (_financialAccounts.TryGetValue(item.SaleFinancialAccountNumber ?? 0, out var sellingItemAccount))
        {
          if (sellingItemAccount.VatTypeId.HasValue)
          {
            if (_vatTypes.TryGetValue(sellingItemAccount.VatTypeId.Value, out var vatType))
            {
              item.VatAccountNumber ??= vatType.Account?.Number;
              item.VatRate ??= vatType.Rate;
              item.UsedVatFinancialAccountNumber ??= vatType.UsedVatAccount?.Number;
              // The used-VAT rate copies the VAT type's rate only when the type has a used-VAT
              // account; otherwise it stays null.
              item.UsedVatRate ??= vatType.UsedVatAccount is null ? null : vatType.Rate;
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Returns null for an empty or unknown identifier. The lookup uses the upper-cased identifier,
  /// so it matches only keys stored in upper case.
  /// </summary>
  private ProductPageEntry ProductEntryOf(string productIdentifier)
  {
    return string.IsNullOrEmpty(productIdentifier) || !_products.TryGetValue(productIdentifier.ToUpper(), out var ppe) ? null : ppe;
  }
}

public static class CurrencyExtensions
{
  /// <summary>
  /// Returns null for a blank code. Otherwise it tries a case-insensitive match on the trimmed
  /// system name, then on the ISO code, so " eur " can match IsoCode "EUR". The list is built once
  /// so both searches use the same items.
  /// </summary>
  public static Currency ByCode(this IEnumerable<Currency> currencies, string code)
  {
    if (string.IsNullOrWhiteSpace(code))
    {
      return null;
    }

    var candidates = currencies.ToList();

    return candidates.FirstOrDefault(it => string.Equals(it.SystemName, code.Trim(), StringComparison.OrdinalIgnoreCase))
           ?? candidates.FirstOrDefault(it => string.Equals(it.IsoCode, code.Trim(), StringComparison.OrdinalIgnoreCase));
  }
}
