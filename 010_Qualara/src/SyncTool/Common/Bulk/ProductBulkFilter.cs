/*
 * Holds the criteria chosen for a bulk product operation and turns them into a server page request
 * (ApplyTo), a choice of search path (IsIdSetSearch) and a readable summary (Describe). ApplyTo
 * writes the list and pattern criteria only when they are set, while the enable-state, phased-out
 * and image options are always written. The cleanup constraints and the fractional-quantity flag
 * never reach the request, so the id-set path has to handle them. The forced properties narrow
 * whatever the user chose and count against IsUnrestricted. Clone gives a copy whose id lists can
 * be changed without affecting the original.
 */
using Qualara.Core.Contract.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Common.Bulk
{
    /// <summary>
    /// Product filter for bulk work. All criteria are optional, and unset
    /// criteria don't exclude anything.
    /// </summary>
    public sealed class ProductBulkFilter
    {
        public string SearchText { get; set; }
        /// <summary>
        /// The id lists start empty rather than null because ApplyTo, Clone, IsUnrestricted and
        /// Describe read Count or enumerate them directly, so assigning null would throw there.
        /// </summary>
        public List<int> CategoryIds { get; set; } = new();
        public List<int> Kinds { get; set; } = new();
        public List<int> SearchTagIds { get; set; } = new();
        public string IdentifierPattern { get; set; }
        public string DisplayNamePattern { get; set; }
        public string MainSupplierIdentifierPattern { get; set; }
        public List<int> CurrentSalesPriceTypeIds { get; set; } = new();
        public int? IntervalSalesPriceTypeId { get; set; }
        /// <summary>
        /// Only read when IntervalSalesPriceTypeId has a value; it decides whether that type is
        /// sent as a current or a defined sales price type.
        /// </summary>
        public bool IntervalActiveNowOnly { get; set; }
        public int? AttributeId { get; set; }
        /// <summary>
        /// Only used when AttributeId has a value; ApplyTo trims it into a pattern, and a blank
        /// value gives a null pattern.
        /// </summary>
        public string AttributeValue { get; set; }
        public List<int> LocationIds { get; set; } = new();
        /// <summary>
        /// Any value other than Enabled or Disabled maps to all states in both ApplyTo and
        /// Describe.
        /// </summary>
        public BulkEnableState EnableState { get; set; }
        /// <summary>
        /// Both is the neutral value; IsUnrestricted and IsIdSetSearch treat Yes or No as a
        /// restriction.
        /// </summary>
        public BoolFilterOptions PhasedOut { get; set; } = BoolFilterOptions.Both;
        public BoolFilterOptions HasImages { get; set; } = BoolFilterOptions.Both;
        public BoolFilterOptions FractionalQuantity { get; set; } = BoolFilterOptions.Both;

        /// <summary>
        /// Cleanup constraints, given either as a number of years or as an
        /// absolute date.
        /// </summary>
        public int? InactiveYears { get; set; }
        public int? CreatedYears { get; set; }
        public int? UnchangedYears { get; set; }
        public DateTime? InactiveSince { get; set; }
        public DateTime? CreatedBefore { get; set; }
        public DateTime? UnchangedSince { get; set; }
        /// <summary>True when any cleanup constraint is set.</summary>
        public bool IsCleanup => InactiveYears != null ||
            CreatedYears != null ||
            UnchangedYears != null ||
            InactiveSince != null ||
            CreatedBefore != null ||
            UnchangedSince != null;

        public int? ForcedCreatedByUserId { get; set; }
        /// <summary>
        /// Null means there is no forced category scope, but an empty collection is a scope:
        /// IsForced becomes true and ApplyTo sends an empty category list.
        /// </summary>
        public IReadOnlyCollection<int> ForcedCategoryIds { get; set; }
        public int? ForcedManufacturerActorId { get; set; }

        public bool IsForced =>
            ForcedCreatedByUserId != null || ForcedCategoryIds != null || ForcedManufacturerActorId != null;

        /// <summary>
        /// Independent copy; the id lists are copied too.
        /// </summary>
        public ProductBulkFilter Clone()
        {
            // MemberwiseClone shares list references, so each mutable id list is replaced with a
            // fresh copy; ForcedCategoryIds and the strings stay shared.
            var copy = (ProductBulkFilter)MemberwiseClone();
            copy.CategoryIds = CategoryIds.ToList();
            copy.Kinds = Kinds.ToList();
            copy.SearchTagIds = SearchTagIds.ToList();
            copy.CurrentSalesPriceTypeIds = CurrentSalesPriceTypeIds.ToList();
            copy.LocationIds = LocationIds.ToList();
            return copy;
        }

        /// <summary>
        /// Puts the criteria that the server filters on into a page request; the cleanup constraints and the
        /// fractional-quantity flag are applied by the id-set search instead. A forced scope narrows the chosen one.
        /// </summary>
        public void ApplyTo(GetProductPageRequest request, ProductBulkCatalog catalog)
        {
            // Blank or whitespace-only patterns become null, so the request field is cleared;
            // other values are trimmed, e.g. "  ab " becomes "ab".
            static Optional<string> Pattern(string value) => string.IsNullOrWhiteSpace(value) ? null : value.Trim().ToOptional();
            request.SearchPattern = Pattern(SearchText);
            request.IdentifierPattern = Pattern(IdentifierPattern);
            request.DisplayNamePattern = Pattern(DisplayNamePattern);
            request.MainSupplierIdentifierPattern = Pattern(MainSupplierIdentifierPattern);
            // With a forced scope, the user's choice is intersected with it, e.g. chosen {1,2,3}
            // and forced {2,5} gives {2}. An empty choice falls back to the forced set {2,5}. With
            // no forced scope, CategoryIds is used unchanged.
            var categoryIds = ForcedCategoryIds == null ? CategoryIds
                : CategoryIds.Count == 0 ? ForcedCategoryIds.ToList() : CategoryIds.Intersect(ForcedCategoryIds).ToList();
            // Under a forced scope the list is sent even when the intersection is empty, e.g.
            // chosen {1} and forced {2}, instead of leaving the category filter unset.
            if (categoryIds.Count > 0 || ForcedCategoryIds != null)
                request.CategoryIds = Optional.New<IList<int>>(categoryIds);
            if (Kinds.Count > 0)
                request.IncludeKind = Kinds.Select(it => (ProductKind)it).ToArray().ToOptional();
            if (SearchTagIds.Count > 0)
                request.SearchTagIds = Optional.New<IList<int>>(SearchTagIds.ToList());
            if (CurrentSalesPriceTypeIds.Count > 0)
                request.CurrentSalesPriceTypeIds = Optional.New<IList<int>>(CurrentSalesPriceTypeIds.ToList());
            if (IntervalSalesPriceTypeId is { } intervalPriceType)
            {
                // In the active-now case the interval type is appended to the current price types,
                // replacing the list set just above. Distinct drops a repeat, e.g. {3} plus 3
                // stays {3}, while {3} plus 4 becomes {3,4}.
                if (IntervalActiveNowOnly)
                    request.CurrentSalesPriceTypeIds = Optional.New<IList<int>>(CurrentSalesPriceTypeIds.Append(intervalPriceType).Distinct().ToList());
                else
                    request.DefinedSalesPriceTypeIds = Optional.New<IList<int>>([intervalPriceType]);
            }
            if (LocationIds.Count > 0)
                request.LocationIds = Optional.New<IList<int>>(LocationIds.ToList());
            if (AttributeId is { } attributeId)
                request.AttributeValueFilters = Optional.New<IList<InventoryAttributeValueFilter>>(
                    [new InventoryAttributeValueFilter { InventoryAttributeId = attributeId, StringValuePattern = Pattern(AttributeValue) }]);
            // EnableState is mapped to the request's own enum, while PhasedOut and HasImages are
            // passed through as they are.
            request.EnableStateOptions = (EnableState switch
            {
                BulkEnableState.Enabled => EnableStateOptions.Enabled,
                BulkEnableState.Disabled => EnableStateOptions.Disabled,
                _ => EnableStateOptions.All,
            }).ToOptional();
            request.PhasedOutOptions = PhasedOut.ToOptional();
            request.HasImagesOrVariantsWithImagesOptions = HasImages.ToOptional();
            // A forced user or manufacturer is sent as a one-item list; no user choice exists for
            // these, so nothing is intersected.
            if (ForcedCreatedByUserId is { } userId)
                request.CreatedByUserIds = Optional.New<IList<int>>([userId]);
            if (ForcedManufacturerActorId is { } manufacturerId)
                request.ManufacturerActorIds = Optional.New<IList<int>>([manufacturerId]);
        }

        /// <summary>
        /// These are exactly the criteria ApplyTo leaves out of the request, so when any is set the
        /// page request alone cannot select the right products.
        /// </summary>
        public bool IsIdSetSearch => IsCleanup || FractionalQuantity != BoolFilterOptions.Both;

        /// <summary>
        /// No criteria at all was given, so the filter selects the whole
        /// catalog.
        /// </summary>
        public bool IsUnrestricted =>
            string.IsNullOrWhiteSpace(SearchText) &&
            string.IsNullOrWhiteSpace(IdentifierPattern) &&
            string.IsNullOrWhiteSpace(DisplayNamePattern) &&
            CategoryIds.Count == 0 &&
            Kinds.Count == 0 &&
            SearchTagIds.Count == 0 &&
            string.IsNullOrWhiteSpace(MainSupplierIdentifierPattern) &&
            CurrentSalesPriceTypeIds.Count == 0 &&
            IntervalSalesPriceTypeId == null &&
            LocationIds.Count == 0 &&
            AttributeId == null &&
            PhasedOut == BoolFilterOptions.Both &&
            HasImages == BoolFilterOptions.Both &&
            FractionalQuantity == BoolFilterOptions.Both &&
            !IsForced &&
            !IsCleanup;

        /// <summary>
        /// Readable description of what the filter selects.
        /// </summary>
        public string Describe(ProductBulkCatalog catalog, Func<string, string> text)
        {
            var parts = new List<string>();
            // The cleanup parts come first, in the order created, inactive, unchanged; a null
            // result from BulkCleanup.Describe leaves that part out.
            var created = BulkCleanup.Describe(
                CreatedYears, CreatedBefore, "BulkDescCreated", text);
            if (created != null)
                parts.Add(created);
            var inactive = BulkCleanup.Describe(
                InactiveYears, InactiveSince, "BulkDescInactive", text);
            if (inactive != null)
                parts.Add(inactive);
            var unchanged = BulkCleanup.Describe(
                UnchangedYears, UnchangedSince, "BulkDescUnchanged", text);
            if (unchanged != null)
                parts.Add(unchanged);

            // Search text is shown trimmed and in quotes, with no format key, unlike the other
            // patterns.
            var search = Text(SearchText);
            if (search != null)
                parts.Add("\"" + search + "\"");
            var identifier = Text(IdentifierPattern);
            if (identifier != null)
                parts.Add(string.Format(text("BulkDescIdentifierFormat"), identifier));
            var displayName = Text(DisplayNamePattern);
            if (displayName != null)
                parts.Add(string.Format(text("BulkDescNameFormat"), displayName));
            if (CategoryIds.Count > 0)
                parts.Add(string.Format(text("BulkDescCategoryFormat"),
                    string.Join(", ", CategoryIds.Select(catalog.CategoryName))));
            if (Kinds.Count > 0)
                parts.Add(string.Format(text("BulkDescKindFormat"), string.Join(", ", Kinds.Select(it =>
                    text($"BulkProductKind_{(ProductKind)it}")))));
            if (SearchTagIds.Count > 0)
                parts.Add(string.Format(text("BulkDescSearchTagFormat"),
                    string.Join(", ", SearchTagIds.Select(catalog.SearchTagName))));
            var supplier = Text(MainSupplierIdentifierPattern);
            if (supplier != null)
                parts.Add(string.Format(text("BulkDescSupplierFormat"), supplier));
            if (CurrentSalesPriceTypeIds.Count > 0)
                parts.Add(string.Format(text("BulkDescPriceTypeFormat"),
                    string.Join(", ", CurrentSalesPriceTypeIds.Select(catalog.PriceTypeName))));
            if (IntervalSalesPriceTypeId is { } activePriceType)
                parts.Add(string.Format(
                    text(IntervalActiveNowOnly ?
                        "BulkDescIntervalActiveFormat" : "BulkDescIntervalFormat"),
                    catalog.PriceTypeName(activePriceType)));
            if (LocationIds.Count > 0)
                parts.Add(string.Format(text("BulkDescLocationFormat"),
                    string.Join(", ", LocationIds.Select(catalog.LocationName))));
            if (AttributeId is { } attribute)
                parts.Add(catalog.AttributeName(attribute) + " = " + AttributeValue);
            // Enable state always adds a part, so the description is never empty, even for an
            // unrestricted filter.
            parts.Add(text(EnableState switch
            {
                BulkEnableState.Enabled => "BulkDescEnabled",
                BulkEnableState.Disabled => "BulkDescDisabled",
                _ => "BulkDescAllStates",
            }));
            // Both adds nothing here, and the same holds for HasImages and FractionalQuantity
            // below.
            if (PhasedOut == BoolFilterOptions.Yes)
                parts.Add(text("BulkDescPhasedOut"));
            else if (PhasedOut == BoolFilterOptions.No)
                parts.Add(text("BulkDescNotPhasedOut"));
            if (HasImages == BoolFilterOptions.Yes)
                parts.Add(text("BulkDescWithImages"));
            else if (HasImages == BoolFilterOptions.No)
                parts.Add(text("BulkDescWithoutImages"));
            if (FractionalQuantity == BoolFilterOptions.Yes)
                parts.Add(text("BulkDescFractionalAllowed"));
            else if (FractionalQuantity == BoolFilterOptions.No)
                parts.Add(text("BulkDescFractionalNotAllowed"));
            // Parts are joined with a spaced middle dot in the order they were added above.
            return string.Join(" · ", parts);
        }

        /// <summary>
        /// Uses the same blank-or-trim rule as the Pattern helper in ApplyTo, but returns a plain
        /// string for display.
        /// </summary>
        private static string Text(string value) =>
            string.IsNullOrWhiteSpace(value) ? null : value.Trim();
    }
}
