/*
 * Matches incoming external products to existing inventory products before import, and preloads
 * the suppliers and merge-target products it needs. ResolveIdentifiersByMatchCascade runs the
 * supplier-product pass before the EAN pass. The EAN pass skips anything already marked as
 * matched, so a supplier mapping wins over a barcode match. Both passes record results through
 * ApplyMatch, which mutates the external product in place. The supplier pass reads _supplierCache,
 * which CacheSuppliers fills, so suppliers absent from that cache produce no match.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Paging.Util;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Sync.BaseClasses;
using ExhaustiveMatching;

namespace Qualara.SyncTool.Actions.ProductsImportAction;

public partial class ProductsImport : BaseEntityImportV2<ExternalProduct, DestinationProductExtendend, ProductModifications, ProductImportOptions>
{
	private sealed record PendingProductCreate(
		ExternalProduct Source,
		ProductModifications Modification,
		OperationResult Result,
		CreateProductCommand Command);

	/// <summary>
	/// Bundles barcodes keyed by code with products and variants keyed by numeric id, so a barcode
	/// leads to its product and optional variant.
	/// </summary>
	private sealed record ResolvedBarCodes(
		Dictionary<string, ProductBarCode> BarCodes,
		Dictionary<int, ProductInfo> Products,
		Dictionary<int, ProductVariantInfo> Variants);

	/// <summary>
	/// Loads barcode records page by page for the non-blank codes, then loads the products and
	/// variants they reference in two more paged queries. Each of those queries is skipped when it
	/// has no ids. ToDictionary throws if two returned barcodes share a code.
	/// </summary>
	private ResolvedBarCodes ResolveBarCodes(List<string> codes)
	{
		var barCodes = EntityByPageRetriever
			.GetByPages(
				pageArgs => new GetInventoryBarcodePageRequest
				{
					Codes = Optional.New(codes
						.Where(s => !string.IsNullOrEmpty(s.Trim()))
						.ToList()),
					Offset = pageArgs.Offset,
					Count = pageArgs.Count
				},
				request => _apiResolver.InventoryBarCodeApiServiceClient.GetInventoryBarcodePage(request).UnwrapValue())
			.ToDictionary(
				barcode => barcode.Code,
				barcode => barcode);

		// Only barcodes bound to a variant contribute a variant id, while every barcode
		// contributes its product id.
		var variantIds = barCodes
			.Where(pbc => pbc.Value.ProductVariantId.HasValue)
			.Select(pvc => pvc.Value.ProductVariantId.GetValueOrDefault())
			.ToDistinctList();

		var productIds = barCodes
			.Select(pvc => pvc.Value.ProductId)
			.ToDistinctList();

		var variants = variantIds.Any()
			? EntityByPageRetriever.GetByPages(
					pageArgs => new GetProductVariantInfoPageRequest
					{
						Ids = variantIds.ToOptionalIList(),
						Offset = pageArgs.Offset,
						Count = pageArgs.Count
					},
					request => _apiResolver.ProductVariantApiServiceClient.GetProductVariantInfoPage(request).UnwrapValue())
				.ToDictionary(
					variant => variant.Id,
					variant => variant)
			: new();

		var products = productIds.Any()
			? EntityByPageRetriever.GetByPages(
					pageArgs => new GetProductInfoPageRequest
					{
						Ids = productIds.ToOptionalIList(),
						Offset = pageArgs.Offset,
						Count = pageArgs.Count
					},
					request => _apiResolver.ProductApiServiceClient.GetProductInfoPage(request).UnwrapValue())
				.ToDictionary(
					product => product.Id,
					product => product)
			: new();

		return new(barCodes, products, variants);
	}

	private void ResolveIdentifiersByMatchCascade(List<ExternalProduct> sourceList)
	{
		ResolveIdentifiersBasedOnSupplierProducts(sourceList);
		ResolveIdentifiersBasedOnEan(sourceList);
	}

	/// <summary>
	/// Groups products that have a supplier product identifier by supplier id. A blank supplier
	/// identifier on the product falls back to the OnlyProcessForSupplierIdentifier option.
	/// Products whose supplier is still blank or not cached are left unmatched. Each supplier then
	/// gets one batched lookup of its trimmed, distinct identifiers.
	/// </summary>
	private void ResolveIdentifiersBasedOnSupplierProducts(List<ExternalProduct> sourceList)
	{
		var supplierIdentifierToProducts = new Dictionary<int, List<ExternalProduct>>();

		foreach (var externalProduct in sourceList
			.Where(it => !string.IsNullOrWhiteSpace(it.SupplierProductIdentifier)))
		{
			var supplierIdentifier = !string.IsNullOrWhiteSpace(externalProduct.SupplierIdentifier)
				? externalProduct.SupplierIdentifier
				: _importOptions.OnlyProcessForSupplierIdentifier;

			if (!string.IsNullOrWhiteSpace(supplierIdentifier)
				&& _supplierCache.TryGetValue(supplierIdentifier, out var supplierId))
			{
				if (!supplierIdentifierToProducts.TryGetValue(supplierId, out var productList))
				{
					productList = new List<ExternalProduct>();
					supplierIdentifierToProducts.Add(supplierId, productList);
				}
				productList.Add(externalProduct);
			}
		}

		foreach (var (supplierId, products) in supplierIdentifierToProducts)
		{
			var productIdentifiers = products
				.ToDistinctList(it => it.SupplierProductIdentifier.Trim());

			var supplierProductMapping = _supplierProductIdentifierResolver.Get(
				supplierId,
				OrganizationalUnitId,
				productIdentifiers);

			foreach (var externalProduct in products)
			{
				// The key is trimmed the same way as the identifiers sent, and a null mapping
				// entry counts as no match.
				if (supplierProductMapping.TryGetValue(
					externalProduct.SupplierProductIdentifier.Trim(), out var match) && match is not null)
				{
					ApplyMatch(externalProduct, match.ProductIdentifier, match.VariantIdentifier);
				}
			}
		}
	}

	private void ResolveIdentifiersBasedOnEan(List<ExternalProduct> sourceList)
	{
		// For example, an Ean of " 123 " is looked up as "123". If its barcode exists but the
		// product id is missing from the resolved products, the item stays unmatched.
		var eanProducts = sourceList
			.Where(it => !it.IsMatchedToExistingProduct && !string.IsNullOrWhiteSpace(it.Ean))
			.ToList();

		if (eanProducts.IsEmpty())
		{
			return;
		}

		var resolved = ResolveBarCodes(eanProducts
			.ToDistinctList(it => it.Ean.Trim()));

		foreach (var externalProduct in eanProducts)
		{
			if (resolved.BarCodes.TryGetValue(externalProduct.Ean.Trim(), out var productBarCode)
				&& resolved.Products.TryGetValue(productBarCode.ProductId, out var product))
			{
				// A barcode without a variant, or whose variant was not returned, gives a
				// product-level match with a null variant identifier.
				var productVariantIdentifier = productBarCode.ProductVariantId is int productVariantId
					&& resolved.Variants.TryGetValue(productVariantId, out var productVariant)
						? productVariant.Identifier
						: null;

				ApplyMatch(externalProduct, product.ProductIdentifier, productVariantIdentifier);
			}
		}
	}

	/// <summary>
	/// Always sets the product identifier and the matched flag. A variant identifier is written
	/// only when it is non-empty, and only then is SourceIncludeVariants on the shared source
	/// retriever set to true.
	/// </summary>
	private void ApplyMatch(ExternalProduct source, string productIdentifier, string? variantIdentifier)
	{
		source.Identifier = productIdentifier;
		source.IsMatchedToExistingProduct = true;
		if (string.IsNullOrEmpty(variantIdentifier))
		{
			return;
		}
		source.VariantIdentifier = variantIdentifier;
		_sourceProductRetriever.SourceInfo.SourceIncludeVariants = true;
	}

	/// <summary>
	/// Fetches products for distinct non-empty MergeToIdentifier values in one call and keeps only
	/// successful lookups, keyed by identifier. With no identifiers it returns early, leaving
	/// _mergeToIdentifierProducts unchanged.
	/// </summary>
	private void CacheMergeToIdentifierProducts(List<ExternalProduct> sourceList)
	{
		var mergeToIdentifiers = sourceList
			.Select(s => s.MergeToIdentifier)
			.Where(ni => !string.IsNullOrEmpty(ni))
			.Distinct()
			.ToList();

		if (!mergeToIdentifiers.Any()) return;

        var response = _apiResolver.ProductApiServiceClient.GetProductsByIdentifiers(
	        new()
	        {
		        Identifiers = mergeToIdentifiers
	        });

        _mergeToIdentifierProducts = response.UnwrapValue()
	        .Where(kr => ((GetResult<Qualara.Inventory.Web.ServiceClients.Product>)kr).ResultCode == GetResultCode.Success)
	        .Select(kr => ((GetResult<Qualara.Inventory.Web.ServiceClients.Product>)kr).UnwrapValue())
	        .ToDictionary(prd => prd.Identifier, prd => prd);
	}

	/// <summary>
	/// Collects non-null supplier identifiers not yet cached and loads them in one batch.
	/// </summary>
	private void CacheSuppliers(List<ExternalProduct> sourceList)
	{
		var supplierIdentifiers = sourceList
			.Select(si => si.SupplierIdentifier)
			.Where(si => si is not null && !_supplierCache.ContainsKey(si))
			.Distinct()
			.ToList();
		
		try
		{
			FillSuppliersCacheByIdentifiers(supplierIdentifiers);
		}
		catch (Exception)
		{
			// If the batch throws, each identifier is retried alone so one failing supplier does
			// not block the others, and each failure is reported through Error.
			foreach (var supplierIdentifier in supplierIdentifiers)
			{
				try
				{
					FillSuppliersCacheByIdentifiers([supplierIdentifier]);
				}
				catch (Exception)
				{
					Error($"Cannot load supplier: {supplierIdentifier}");
				}
			}
		}
	}
}
