using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Common.Bulk;

/// <summary>
/// One product of a bulk load: its identification and catalog data, its logistics – locations and purchase quantity –
/// its prices – cost prices and sales price facts – and whether fractional quantities are permitted.
/// </summary>
public sealed record ProductRow(
	int Id,
	string Identifier,
	string DisplayName,
	int CategoryId,
	string CategoryName,
	IReadOnlyList<SearchTag> SearchTags,
	IReadOnlyList<ProductAttributeValue> AttributeValues,
	ProductPurchaseQuantitySettings PurchaseQuantity = null,
	bool UsePurchaseQuantitySettings = true,
	IReadOnlyList<ProductToProductLocation> Locations = null,
	CostPrices Costs = null,
	PriceFacts Facts = null,
	bool IsFractionalQuantityAllowed = false) : IBulkRow
{
	/// <summary>
	/// Rows are grouped by category name and detailed by their sorted search tags.
	/// </summary>
	string IBulkRow.GroupName => CategoryName;
	string IBulkRow.Detail => SearchTagText;

	/// <summary>
	/// The locations with their stocking quantities, never null.
	/// </summary>
	public IReadOnlyList<ProductToProductLocation> LocationList => Locations ?? Array.Empty<ProductToProductLocation>();

	/// <summary>
	/// Tags are sorted case-insensitively by the current culture, so the same tags give the same
	/// text whatever order they arrive in.
	/// </summary>
	public string SearchTagText => string.Join(", ", SearchTags.Select(it => it.DisplayName).OrderBy(it => it, StringComparer.CurrentCultureIgnoreCase));

	/// <summary>
	/// The standard cost price, if the cost prices are known.
	/// </summary>
	public decimal? StandardCostPrice => Costs?.Standard;

	/// <summary>
	/// Null collections from the entry become empty lists and null texts become empty strings, so
	/// the row's lists are never null apart from a direct construction.
	/// </summary>
	internal static ProductRow From(ProductPageEntry entry, ProductBulkCatalog catalog, int organizationalUnitId)
	{
		var product = entry.Product;
		var searchTags = entry.SearchTags?.Value ?? new List<SearchTag>();
		var attributeValues = product.AttributeValues ?? new List<ProductAttributeValue>();
		var quantity = entry.PurchaseQuantitySettings?.Value?.GetValueOrDefault();
		var useQuantity = product.UsePurchaseQuantitySettings;
		var locations = product.Locations ?? new List<ProductToProductLocation>();
		var props = entry.OverridableProperties?.Value;
		// Without overridable properties the cost prices are unknown, so Costs and
		// StandardCostPrice stay null.
		CostPrices costs = props == null
			? null
			: new CostPrices(props.CostPrice, props.DefaultCostPrice, CostPrices.StandardIsDefault(product, organizationalUnitId));

		// Facts stay null only when all four sources are absent; any single one present yields a
		// PriceFacts with the others empty or null.
		PriceFacts facts = entry.SalesPriceVatRate == null && entry.SoldCountsSnapshot == null && entry.SalesPrices == null && entry.VariantsOverridableProperties == null
			? null
			: new PriceFacts(
				entry.SalesPriceVatRate?.Value,
				entry.SoldCountsSnapshot?.Value,
				(entry.SalesPrices?.Value ?? new List<GetProductSalesPriceResult>())
					.Where(it => it.SalesPrice != null)
					.GroupBy(it => it.SalesPriceTypeId)
					.ToDictionary(it => it.Key, it => it.First().SalesPrice.Amount),
				(entry.VariantsOverridableProperties?.Value ?? new List<ProductVariantOverridablePropertiesModelItem>())
					.Where(it => it.OverridablePropertiesModel != null)
					.ToDictionary(it => it.VariantId, it => (it.OverridablePropertiesModel.CostPrice, it.OverridablePropertiesModel.DefaultCostPrice)));

		// Copies every list with ToList so the row keeps its own snapshot of the entry's
		// collections.
		return new ProductRow(
			product.Id,
			product.Identifier ?? string.Empty,
			product.DisplayName ?? string.Empty,
			product.CategoryId,
			product.Category?.DisplayName ?? catalog.CategoryName(product.CategoryId),
			searchTags.ToList(),
			attributeValues.ToList(),
			quantity,
			useQuantity,
			locations.ToList(),
			costs,
			facts,
			product.IsFractionalQuantityAllowed
		);
	}
}

/// <summary>
/// A product's cost price and default cost price, and whether the product is automatically updated with the cost price.
/// When it is, the standard price is the default cost price and the FIFO price the cost price; when not, the standard
/// price is the cost price and there is no FIFO price.
/// </summary>
public sealed record CostPrices(decimal? CostPrice, decimal? DefaultCostPrice, bool IsAutoUpdated)
{
	/// <summary>
	/// The standard cost price.
	/// </summary>
	public decimal? Standard => IsAutoUpdated ? DefaultCostPrice : CostPrice;

	/// <summary>
	/// The FIFO cost price, only for automatically updated products.
	/// </summary>
	public decimal? Fifo => IsAutoUpdated ? CostPrice : null;

	/// <summary>
	/// Whether the product counts as automatically updated with the cost price: never for services; otherwise the
	/// product's own setting, or, where the product leaves it open, its category's setting for the organizational unit
	/// it is loaded for.
	/// </summary>
	internal static bool StandardIsDefault(Product product, int organizationalUnitId)
	{
		// Services are never automatically updated, whatever the product or category says, so
		// their standard price is the cost price and they have no FIFO price.
		if (product.Kind == ProductKind.Service)
			return false;
		return product.AutoUpdateCostPriceMode switch
		{
			OverrideMode.Yes => true, //ON
			OverrideMode.No => false, //OFF
			_ => CategoryAutoUpdates(product.Category, organizationalUnitId), //PARENT VALUE
		};
	}

	private static bool CategoryAutoUpdates(ProductCategory category, int organizationalUnitId)
	{
		var props = category?.OverridableProperties;
		// With no category records there is nothing to inherit, so the product counts as not
		// automatically updated.
		if (props == null || props.Count == 0)
			return false;

		//THE RECORD OF THE ORGANIZATIONAL UNIT THE PRODUCT IS LOADED FOR, ELSE THE MOST GENERAL RECORD OF THE CATEGORY
		ProductCategoryPropsRecord record = props.FirstOrDefault(it => it.OrganizationalUnitId == organizationalUnitId)
			                                    ?? props.FirstOrDefault(it => it.ParentId == null)
			                                    ?? props[0];
		// Walks up Inherit records through ParentId until a record holds its own value; a missing
		// parent keeps the current record, so the walk stops there. The depth cap of 50 ends a
		// cyclic or very deep chain, after which the record reached is read as is.
		for (var depth = 0; record.RecordKind == InheritanceRecordKind.InheritsValue && record.ParentId is int parent && depth < 50; depth++)
			record = props.FirstOrDefault(it => it.Id == parent) ?? record;
		return record.Item?.AutoUpdateCostPrice == true;
	}
}
