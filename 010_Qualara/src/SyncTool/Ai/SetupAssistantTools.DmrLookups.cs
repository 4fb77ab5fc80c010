/*
 * Gathers product attributes, templates, live categories and a capped count of products per
 * template into one DmrData snapshot. DescribeDmrTemplate then turns a single template of that
 * snapshot into a DmrTemplateInfo, working from the snapshot and the static DmrFields list, so
 * LoadDmrData has to run first. The remaining helpers resolve user or model wording to DMR field
 * specs and attributes and build Danish labels. FindAttribute reports failures by appending to a
 * caller-owned list instead of throwing.
 */
using Qualara.Core.Contract.Api;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common;
using ExhaustiveMatching;

namespace Qualara.SyncTool.Ai;

public sealed partial class SetupAssistantTools : ISetupAssistantTools
{
	// ---- DMR-specific mapping helpers ----

	private DmrData LoadDmrData()
	{
		List<ProductAttribute> attributes =
			_modelController.Resolve<IProductAttributeApiServiceClient>().GetProductAttributes(new GetProductAttributesRequest()).UnwrapValue().ToList();
		List<ProductTemplate> templates =
			_modelController.Resolve<IProductTemplateApiServiceClient>().GetProductTemplates(new GetProductTemplatesRequest()).UnwrapValue().ToList();

		// Live categories only.
		List<ProductCategory> categories =
			_modelController.Resolve<IProductCategoryApiServiceClient>().GetProductCategories(new GetProductCategoriesRequest())
				.UnwrapValue().Where(it => !it.IsDeleted && it.IsProductInstancesSupported).ToList();

		// Only categories that name an instance template are grouped, and each entry becomes a
		// label such as "Bolts (BLT)". A template with no live category has no key here.
		Dictionary<int, List<string>> categoriesByTemplate = categories
			.Where(it => it.InstanceTemplateId.HasValue)
			.GroupBy(it => it.InstanceTemplateId!.Value)
			.ToDictionary(it => it.Key, it => it.Select(category => category.DisplayName + " (" + category.Identifier + ")").ToList());

		// Which template each category's instances use - the product walk below falls back
		// to this for products that do not carry a template themselves.
		Dictionary<int, int?> templateByCategory = categories.ToDictionary(it => it.Id, it => it.InstanceTemplateId);

		// Maps a template id to the number of live, instance-supporting products found for it in
		// the current organizational unit.
		Dictionary<int, int> productsByTemplate = new();
		IProductApiServiceClient productClient = _modelController.Resolve<IProductApiServiceClient>();
		int offset = 0;
		bool truncated = false;
		// Pages forward by the number of entries actually returned. A page shorter than
		// DmrProductPageSize is the last one. Otherwise the loop stops once offset reaches
		// DmrMaxProducts, and the counts are then marked partial. Example with a page size of 500
		// and 1200 products: pages of 500, 500 and 200 are fetched, and the short third page ends
		// the loop with truncated still false.
		for (;;)
		{
			IList<ProductPageEntry> page = productClient.GetProductPage(new GetProductPageRequest
			{
				Offset = offset,
				Count = DmrProductPageSize,
				OrganizationalUnitId = _modelController.ActiveSessionInfo.OrganizationalUnitId.ToOptional(),
				IsProductInstancesSupportedOptions = BoolFilterOptions.Yes.ToOptional(),
				IsDeletedOptions = BoolFilterOptions.No.ToOptional(),
				PropertiesToLoad = ProductProperties.Basic.ToOptional(),
				PageEntryPropertiesToLoad = ProductPageEntryProperties.None.ToOptional()
			}).UnwrapValue().Entries;

			foreach (Product instance in page.Select(it => it.Product))
			{
				// A product's own template wins over its category's. A product with neither, or
				// whose category is not among the live ones, is not counted.
				int? templateId = instance.InstanceTemplateId ?? templateByCategory.GetValueOrDefault(instance.CategoryId);
				if (templateId.HasValue)
					productsByTemplate[templateId.Value] = productsByTemplate.GetValueOrDefault(templateId.Value) + 1;
			}

			offset += page.Count;
			if (page.Count < DmrProductPageSize)
				break;
			if (offset >= DmrMaxProducts)
			{
				truncated = true;
				break;
			}
		}

		// A template counts as used if a live category points to it or if at least one product was
		// counted for it.
		HashSet<int> usedTemplateIds = categoriesByTemplate.Keys.Concat(productsByTemplate.Keys).ToHashSet();
		return new DmrData(attributes, templates, usedTemplateIds, categoriesByTemplate, productsByTemplate, truncated);
	}

	private static DmrTemplateInfo DescribeDmrTemplate(int templateId, DmrData data)
	{
		// The template may be missing from the snapshot. It then contributes no attributes, and
		// its name falls back to "#id".
		ProductTemplate? template = data.Templates.FirstOrDefault(it => it.Id == templateId);
		Dictionary<int, ProductAttribute> attributesById = data.Attributes.ToDictionary(it => it.Id);

		// Attributes keep the template's Order. Links to attributes that are not in the loaded
		// attribute list are dropped.
		List<DmrTemplateAttribute> attributes = (template?.Attributes ?? new List<ProductTemplateAttribute>())
			.OrderBy(it => it.Order)
			.Select(it => attributesById.GetValueOrDefault(it.ProductAttributeId))
			.Where(it => it != null)
			.Select(it => new DmrTemplateAttribute(it!.SystemName, it.DisplayName, it.Kind.ToString(),
				it.DmrFieldKind?.ToString(),
				// Which DMR roles this attribute could take on at all, so the model offers the
				// user something it can actually use.
				DmrFields.Where(spec => AllowedAttributeKinds(spec.ValueType).Contains(it.Kind))
					.Select(spec => spec.Kind.ToString())
					.ToList(),
				// Other templates that use this very attribute - changing it changes those too.
				data.Templates
					.Where(other => other.Id != templateId && other.Attributes.Any(link => link.ProductAttributeId == it.Id))
					.Select(other => other.DisplayName ?? other.SystemName)
					.ToList()))
			.ToList();

		// Holds the DMR field names already assigned in this template. Its size also decides
		// whether the template counts as mapped.
		HashSet<string> mapped = attributes.Select(it => it.DmrField).Where(it => it != null).ToHashSet()!;
		List<string> recommendedMissing = DmrFields
			.Where(it => it.Recommended && !mapped.Contains(it.Kind.ToString()))
			.Select(it => it.Kind.ToString())
			.ToList();

		// Products default to 0 and categories to an empty list when the template has no entry in
		// either dictionary.
		return new DmrTemplateInfo(template?.DisplayName ?? template?.SystemName ?? $"#{templateId}",
			template?.SystemName ?? "",
			data.CategoriesByTemplate.GetValueOrDefault(templateId) ?? new List<string>(),
			data.ProductsByTemplate.GetValueOrDefault(templateId),
			mapped.Count > 0,
			attributes, recommendedMissing);
	}

	// Which attribute kinds can hold a value of each DMR value type.
	private static IReadOnlyList<ProductAttributeKind> AllowedAttributeKinds(DmrValueType valueType) => valueType switch
	{
		DmrValueType.Text => [ProductAttributeKind.String, ProductAttributeKind.StringOptions, ProductAttributeKind.Memo, ProductAttributeKind.Url],
		DmrValueType.Number => [ProductAttributeKind.Int, ProductAttributeKind.IntOptions, ProductAttributeKind.Decimal, ProductAttributeKind.DecimalOptions],
		DmrValueType.Date => [ProductAttributeKind.Date],
		DmrValueType.Boolean => [ProductAttributeKind.Boolean],
		_ => throw ExhaustiveMatch.Failed(valueType)
	};

	// The kind to pick when the user agrees to a field but names no variant.
	private static ProductAttributeKind DefaultAttributeKind(DmrValueType valueType) => valueType switch
	{
		DmrValueType.Text => ProductAttributeKind.String,
		DmrValueType.Number => ProductAttributeKind.Decimal,
		DmrValueType.Date => ProductAttributeKind.Date,
		DmrValueType.Boolean => ProductAttributeKind.Boolean,
		_ => throw ExhaustiveMatch.Failed(valueType)
	};

	// By enum name (what the model is shown) or by the field's label, case-insensitive.
	private static DmrFieldSpec? FindDmrField(string wanted)
	{
		string trimmed = wanted.Trim();
		// An enum-name match is tried across every field before any label is compared, so a name
		// match always beats a label match.
		return DmrFields.FirstOrDefault(it => string.Equals(it.Kind.ToString(), trimmed, StringComparison.OrdinalIgnoreCase))
			?? DmrFields.FirstOrDefault(it => string.Equals(it.Label, trimmed, StringComparison.OrdinalIgnoreCase));
	}

	// 'none', 'null' or an empty value means the DMR role is to be taken off.
	private static bool IsClear(string dmrField) =>
		string.IsNullOrWhiteSpace(dmrField) ||
		string.Equals(dmrField.Trim(), "none", StringComparison.OrdinalIgnoreCase) ||
		string.Equals(dmrField.Trim(), "null", StringComparison.OrdinalIgnoreCase);

	// A template field is named by its system name or, failing that, by its display name.
	// Ambiguity refuses instead of picking.
	private static ProductAttribute? FindAttribute(List<ProductAttribute> attributes, string wanted, List<string> refused)
	{
		// Display names are consulted only when no system name matches.
		List<ProductAttribute> bySystem = attributes.Where(it => string.Equals(it.SystemName, wanted.Trim(), StringComparison.OrdinalIgnoreCase)).ToList();
		List<ProductAttribute> matches = bySystem.Count > 0
			? bySystem
			: attributes.Where(it => string.Equals(it.DisplayName?.Trim(), wanted.Trim(), StringComparison.OrdinalIgnoreCase)).ToList();

		// Exactly one match is required. Zero or several matches return null and leave a message
		// behind.
		if (matches.Count == 1)
			return matches[0];

		// The messages distinguish a missing field from an ambiguous one and point the user to the
		// system name.
		refused.Add(matches.Count == 0
			? $"Feltet '{wanted}' findes ikke."
			: $"'{wanted}' passer på {matches.Count} felter; brug systemnavnet.");
		return null;
	}

	/// <summary>
	/// The system name is added in parentheses only when the display name exists and differs from
	/// it.
	/// </summary>
	private static string AttributeLabel(ProductAttribute attribute) =>
		!string.IsNullOrWhiteSpace(attribute.DisplayName) && attribute.DisplayName != attribute.SystemName
			? $"Feltet '{attribute.DisplayName}' ({attribute.SystemName})"
			: $"Feltet '{attribute.SystemName}'";

	/// <summary>
	/// A null kind gives "(intet)". A kind without a spec in DmrFields falls back to its enum name.
	/// </summary>
	private static string DmrFieldLabel(DmrFieldKind? kind) =>
		kind is { } value ? DmrFields.FirstOrDefault(it => it.Kind == value)?.Label ?? value.ToString() : "(intet)";
}
