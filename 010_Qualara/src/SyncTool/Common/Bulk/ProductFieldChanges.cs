/*
 * Bulk edits that change one product field across many product rows. Each change turns its
 * settings into localized text through the text lookup (Describe) and checks them against the
 * catalog (Validate). Plan builds one before/after item per product for preview without calling
 * the client. ApplyOne then sends the contracts from Updates for each product. Plan for the
 * attribute and category changes throws when nothing is chosen, where Validate returns a message
 * instead. PerOrgUnitProductChange adds helpers for fields written per organizational unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Inventory.Web.ServiceClients;
using ExhaustiveMatching;

namespace Qualara.SyncTool.Common.Bulk
{
    // ── Products ─────────────────────────────────────────────────────────────

    public abstract class ProductBulkChange : BulkChange<ProductRow, ProductBulkClient, ProductBulkCatalog>
    {
        /// <summary>
        /// Builds the update contracts for one product; ApplyOne sends them in a single
        /// client.Update call keyed by the product's Id.
        /// </summary>
        protected abstract List<IModelUpdateContract<ProductUpdateModel>> Updates(ProductRow product, ProductBulkCatalog catalog);

        /// <summary>
        /// False unless overridden; the category and fractional-quantity changes return true.
        /// </summary>
        public virtual bool CanApplyWithoutPreview => false;

        /// <summary>
        /// Returns whatever client.Update returns for this product, so each product costs one
        /// client call.
        /// </summary>
        protected override string ApplyOne(ProductBulkClient client, ProductBulkCatalog catalog, ProductRow product)
            => client.Update(product.Id, Updates(product, catalog));
    }

    // An org-unit-specific product field, written once per selected unit. With no units chosen, one global write.
    public abstract class PerOrgUnitProductChange : ProductBulkChange
    {
        public List<int> OrganizationalUnitIds { get; set; } = new();

        /// <summary>
        /// Duplicates are dropped, so ids [3, 3, 5] give [3, 5]. The null entry stands for the
        /// single write made when no unit is chosen.
        /// </summary>
        protected List<int?> Units() => OrganizationalUnitIds.Count > 0
            ? OrganizationalUnitIds.Distinct().Select(it => (int?) it).ToList()
            : new List<int?> { null };

        /// <summary>
        /// Units 3 and 5 give " (name of 3, name of 5)", with names taken from the catalog. An
        /// empty selection adds nothing to the text.
        /// </summary>
        protected string UnitsSuffix(ProductBulkCatalog catalog) => OrganizationalUnitIds.Count > 0
            ? " (" + string.Join(", ", OrganizationalUnitIds.Select(catalog.OrganizationalUnitName)) + ")"
            : string.Empty;

        /// <summary>
        /// For example, unit 3 and value "10" give "name of 3: 10"; a null unit returns the value
        /// unchanged.
        /// </summary>
        protected static string Label(ProductBulkCatalog catalog, int? organizationalUnitId, string value)
            => organizationalUnitId.HasValue ? $"{catalog.OrganizationalUnitName(organizationalUnitId.Value)}: {value}" : value;
    }

    public enum SearchTagChangeMode { Add, Remove, Replace }

    public sealed class SearchTagsChange : ProductBulkChange
    {
        /// <summary>
        /// Tag ids that the chosen Mode adds, removes or replaces with.
        /// </summary>
        public List<int> SearchTagIds { get; set; } = new();
        public SearchTagChangeMode Mode { get; set; }

        // Replace: set aside just one type (e.g. only the colours), or every tag.
        public int? OnlyTypeId { get; set; }

        public override string Describe(ProductBulkCatalog catalog, Func<string, string> text)
        {
            // Names follow the order of SearchTagIds as given.
            var names = string.Join(", ", SearchTagIds.Select(catalog.SearchTagName));

            return Mode switch
            {
                SearchTagChangeMode.Add => string.Format(text("BulkChangeTagsAddFormat"), names),
                SearchTagChangeMode.Remove => string.Format(text("BulkChangeTagsRemoveFormat"), names),
                SearchTagChangeMode.Replace => OnlyTypeId is { } typeId
                    ? string.Format(text("BulkChangeTagsReplaceTypeFormat"), names, catalog.SearchTagTypeName(typeId))
                    : string.Format(text("BulkChangeTagsReplaceFormat"), names),
                _ => throw ExhaustiveMatch.Failed(Mode),
            };
        }

        /// <summary>
        /// An empty tag list is only accepted for Replace, where it clears all tags or, with
        /// OnlyTypeId, just the tags of that type.
        /// </summary>
        public override string? Validate(ProductBulkCatalog catalog, Func<string, string> text)
            => SearchTagIds.Count == 0 && Mode != SearchTagChangeMode.Replace ? text("BulkChangeTagsNone") : null;

        public override IReadOnlyList<BulkPlanItem> Plan(ProductBulkClient client, ProductBulkCatalog catalog,
            IReadOnlyList<ProductRow> products, Func<string, string> text, CancellationToken cancellationToken)
            => products.Select(product =>
            {
                // Before and after are compared as sets, so a different order of the same ids does
                // not count as a change.
                var before = product.SearchTags.Select(it => it.Id).ToHashSet();
                var after = NewTags(product).ToHashSet();

                return new BulkPlanItem(product, !before.SetEquals(after), TagText(before, catalog), TagText(after, catalog));
            }).ToList();

        protected override List<IModelUpdateContract<ProductUpdateModel>> Updates(ProductRow product, ProductBulkCatalog catalog) => new()
        {
            new ChangeProductModelUpdate
            {
                // Writes the complete new tag list rather than only the difference.
                SearchTagIds = Optional.New<IList<int>>(NewTags(product).ToList()),
            },
        };

        /// <summary>
        /// Take a product with tags {1, 2} and SearchTagIds {2, 3}. Add gives {1, 2, 3} and Remove
        /// gives {1}. Replace with no type gives {2, 3}. Replace with OnlyTypeId 7, where tag 1 has
        /// type 7, drops tag 1 and unions in the rest, giving {2, 3}.
        /// </summary>
        private IEnumerable<int> NewTags(ProductRow product) => Mode switch
        {
            SearchTagChangeMode.Add => product.SearchTags.Select(it => it.Id).Union(SearchTagIds),
            SearchTagChangeMode.Remove => product.SearchTags.Select(it => it.Id).Except(SearchTagIds),
            SearchTagChangeMode.Replace => OnlyTypeId is { } typeId
                ? product.SearchTags.Where(it => it.TagTypeId != typeId).Select(it => it.Id).Union(SearchTagIds)
                : SearchTagIds,
            _ => throw ExhaustiveMatch.Failed(Mode),
        };

        // Tags come across as ids; show them by name, in a stable order so repeat previews read the same.
        private static string TagText(IEnumerable<int> ids, ProductBulkCatalog catalog)
            => string.Join(", ", ids.Select(id => catalog.SearchTags.FirstOrDefault(it => it.Id == id)?.DisplayName ?? $"#{id}")
                .OrderBy(it => it, StringComparer.CurrentCultureIgnoreCase));
    }

    public sealed class AttributeValueChange : ProductBulkChange
    {
        public int? AttributeId { get; set; }
        public string? Value { get; set; }

        /// <summary>
        /// Returns an empty string when no attribute is chosen. A blank or whitespace Value
        /// describes clearing the attribute.
        /// </summary>
        public override string Describe(ProductBulkCatalog catalog, Func<string, string> text)
            => AttributeId is { } attributeId
                ? string.IsNullOrWhiteSpace(Value)
                    ? string.Format(text("BulkChangeAttributeClearFormat"), catalog.AttributeName(attributeId))
                    : string.Format(text("BulkChangeAttributeSetFormat"), catalog.AttributeName(attributeId), catalog.NormalizeAttributeText(attributeId, Value))
                : string.Empty;

        public override string? Validate(ProductBulkCatalog catalog, Func<string, string> text)
        {
            // Fails when no attribute is chosen or the catalog does not know it. Otherwise parsing
            // is left to AttributeUpdate, and its error is reported next to the raw Value.
            if (AttributeId is not { } attributeId || catalog.Attribute(attributeId) is null)
                return text("BulkChangeAttributeNone");

            var (_, error) = catalog.AttributeUpdate(attributeId, Value);

            return error is null ? null : string.Format(text("BulkChangeAttributeInvalidFormat"), Value, error);
        }

        public override IReadOnlyList<BulkPlanItem> Plan(ProductBulkClient client, ProductBulkCatalog catalog,
            IReadOnlyList<ProductRow> products, Func<string, string> text, CancellationToken cancellationToken)
        {
            if (AttributeId is not { } attributeId)
                throw new InvalidOperationException("No field chosen.");

            // The target text is normalized once for all products. The ordinal comparison below
            // treats any difference that normalization leaves, such as letter case, as a change.
            var after = catalog.NormalizeAttributeText(attributeId, Value);

            return products.Select(product =>
            {
                var before = catalog.AttributeText(product, attributeId);

                return new BulkPlanItem(product, !string.Equals(before, after, StringComparison.Ordinal), before, after);
            }).ToList();
        }

        protected override List<IModelUpdateContract<ProductUpdateModel>> Updates(ProductRow product, ProductBulkCatalog catalog)
        {
            // A null AttributeId becomes 0 here. When AttributeUpdate returns no update, its error
            // text becomes the exception message, which aborts this product's apply.
            var (update, error) = catalog.AttributeUpdate(AttributeId.GetValueOrDefault(), Value);

            return update is not null ? new List<IModelUpdateContract<ProductUpdateModel>> { update } : throw new InvalidOperationException(error);
        }
    }

    public sealed class CategoryChange : ProductBulkChange
    {
        public int? CategoryId { get; set; }
        public override bool CanApplyWithoutPreview => true;

        public override string Describe(ProductBulkCatalog catalog, Func<string, string> text)
            => CategoryId is { } categoryId ? string.Format(text("BulkChangeCategoryFormat"), catalog.CategoryName(categoryId)) : string.Empty;

        public override string? Validate(ProductBulkCatalog catalog, Func<string, string> text) => CategoryId is null ? text("BulkChangeCategoryNone") : null;

        public override IReadOnlyList<BulkPlanItem> Plan(ProductBulkClient client, ProductBulkCatalog catalog,
            IReadOnlyList<ProductRow> products, Func<string, string> text, CancellationToken cancellationToken)
        {
            if (CategoryId is not { } categoryId)
                throw new InvalidOperationException("No category chosen.");

            // Compares category ids but shows names: the product's current category name before,
            // the catalog's name for the target after.
            return products.Select(product => new BulkPlanItem(product, product.CategoryId != categoryId, product.CategoryName, catalog.CategoryName(categoryId))).ToList();
        }

        protected override List<IModelUpdateContract<ProductUpdateModel>> Updates(ProductRow product, ProductBulkCatalog catalog) => new()
        {
            new ChangeProductModelUpdate
            {
                // A null CategoryId would be written as 0; Validate reports null before this point
                // is reached.
                ProductCategoryId = CategoryId.GetValueOrDefault().ToOptional(),
            },
        };
    }

    public sealed class FractionalQuantityChange : ProductBulkChange
    {
        /// <summary>
        /// Starts as true, so a new change turns fractional quantities on unless set otherwise.
        /// </summary>
        public bool Allowed { get; set; } = true;
        public override bool CanApplyWithoutPreview => true;

        public override string Describe(ProductBulkCatalog catalog, Func<string, string> text)
            => text(Allowed ? "BulkChangeFractionalOn" : "BulkChangeFractionalOff");

        public override string? Validate(ProductBulkCatalog catalog, Func<string, string> text) => null;

        /// <summary>
        /// Only products whose flag differs from Allowed are marked as changed. Both sides are
        /// shown as the localized yes/no text.
        /// </summary>
        public override IReadOnlyList<BulkPlanItem> Plan(ProductBulkClient client, ProductBulkCatalog catalog,
            IReadOnlyList<ProductRow> products, Func<string, string> text, CancellationToken cancellationToken)
            => products.Select(product => new BulkPlanItem(product, product.IsFractionalQuantityAllowed != Allowed,
                    text(product.IsFractionalQuantityAllowed ? "BulkFractionalYes" : "BulkFractionalNo"),
                    text(Allowed ? "BulkFractionalYes" : "BulkFractionalNo"))).ToList();

        protected override List<IModelUpdateContract<ProductUpdateModel>> Updates(ProductRow product, ProductBulkCatalog catalog) => new()
        {
            new ChangeProductModelUpdate
            {
                // Every product receives the same flag value, whatever its current setting.
                IsFractionalQuantityAllowed = Allowed.ToOptional(),
            },
        };
    }
}
