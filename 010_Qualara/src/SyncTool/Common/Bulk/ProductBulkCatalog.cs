/*
 * Holds the lookup lists that bulk product tools pick from and display, and turns cell text into
 * typed attribute filters, update entries and display strings. The constructor sorts every list
 * once by display name with the current culture, ignoring case, and drops disabled price types and
 * attributes that are disabled or of an unsupported kind. Name lookups search these lists and fall
 * back to "#id", so a filtered-out attribute shows the same as an unknown id. Filter building,
 * update building and normalizing all go through the same current-culture parse helpers, so text
 * that one accepts the others read the same way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Common.Bulk;

/// <summary>Ordered lookup data plus submit-time name -> id resolution for the bulk tools.</summary>
public sealed class ProductBulkCatalog
{
    /// <summary>
    /// Optional lists left null become empty, except that a null stock unit list stays null and
    /// means "all units" in StockOrganizationalUnits. The caller's collections are not kept: each
    /// is copied into a new sorted list or set.
    /// </summary>
    internal ProductBulkCatalog(
        IReadOnlyList<ProductCategory> categories,
        IReadOnlyList<SearchTagType> searchTagTypes,
        IReadOnlyList<Qualara.Inventory.Web.ServiceClients.SearchTag> searchTags,
        IReadOnlyList<ProductAttribute> attributes,
        IReadOnlyList<SalesPriceType> priceTypes,
        IReadOnlyList<ProductLocation>? locations = null,
        IReadOnlyList<(int, string)>? organizationalUnits = null,
        IReadOnlyList<ProductLocation>? allLocations = null,
        IReadOnlyCollection<int>? stockOrganizationalUnitIds = null)
    {
        // Copied into a set so each StockOrganizationalUnits read can test membership by id
        // directly.
        _stockOrganizationalUnitIds = stockOrganizationalUnitIds is null
            ? null
            : [.. stockOrganizationalUnitIds];
        // With no full list, AllLocations repeats the candidate locations, so LocationsIn and
        // LocationName still find candidates there.
        AllLocations = (allLocations ?? locations ?? [])
            .OrderBy(it => it.DisplayName, StringComparer.CurrentCultureIgnoreCase)
            .ToList();
        // The catalog's unit list doubles as the filter pick list: sorted once here so each tool shows
        // it ready-made instead of re-sorting per render.
        OrganizationalUnits = (organizationalUnits ?? [])
            .OrderBy(it => it.Item2, StringComparer.CurrentCultureIgnoreCase)
            .ToList();
        // Locations sorted by DisplayName; the pickers show them in this order.
        Locations = (locations ?? [])
            .OrderBy(it => it.DisplayName, StringComparer.CurrentCultureIgnoreCase)
            .ToList();
        Categories = categories.OrderBy(it => it.DisplayName, StringComparer.CurrentCultureIgnoreCase).ToList();
        SearchTagTypes = searchTagTypes.OrderBy(it => it.DisplayName, StringComparer.CurrentCultureIgnoreCase).ToList();
        SearchTags = searchTags.OrderBy(it => it.DisplayName, StringComparer.CurrentCultureIgnoreCase).ToList();
        // Attributes sort by DisplayName, or by SystemName when DisplayName is null. The kind
        // filter matters downstream: Attribute(id) returns null for any attribute left out here,
        // so every attribute method treats it as unknown.
        Attributes = attributes
            .Where(it => it.IsEnabled && SupportedAttributeKinds.Contains(it.Kind))
            .OrderBy(it => it.DisplayName ?? it.SystemName, StringComparer.CurrentCultureIgnoreCase)
            .ToList();
        // Disabled price types are dropped here, so PriceTypeName shows "#id" for them.
        PriceTypes = priceTypes.Where(it => it.IsEnabled).OrderBy(it => it.DisplayName, StringComparer.CurrentCultureIgnoreCase).ToList();
    }

    public IReadOnlyList<ProductCategory> Categories { get; }
    public IReadOnlyList<SearchTagType> SearchTagTypes { get; }
    public IReadOnlyList<Qualara.Inventory.Web.ServiceClients.SearchTag> SearchTags { get; }
    public IReadOnlyList<ProductAttribute> Attributes { get; }
    public IReadOnlyList<SalesPriceType> PriceTypes { get; }
    /// <summary>
    /// Built again on each read from the already sorted PriceTypes, so the name order is kept.
    /// </summary>
    public IReadOnlyList<SalesPriceType> OrdinalPriceTypes =>
        [.. PriceTypes.Where(it => it.Kind == SalesPriceTypeKind.Ordinal)];
    public IReadOnlyList<SalesPriceType> IntervalPriceTypes =>
        [.. PriceTypes.Where(it => it.Kind == SalesPriceTypeKind.Interval)];
    /// <summary>The pickers' candidate locations.</summary>
    public IReadOnlyList<ProductLocation> Locations { get; }

    /// <summary>Every known location; the candidate locations when no full list was given.</summary>
    public IReadOnlyList<ProductLocation> AllLocations { get; }
    /// <summary>Organizational units as (id, name), sorted by name.</summary>
    public IReadOnlyList<(int Id, string Name)> OrganizationalUnits { get; }

    /// <summary>The organizational units that own stock - the candidates of the per-product unit
    /// picker. Falls back to all units when no stock unit list was given.</summary>
    public IReadOnlyList<(int Id, string Name)> StockOrganizationalUnits
    {
        get
        {
            // The set is read into a local and tested for null. The result keeps
            // OrganizationalUnits' name order and only keeps ids that are in the set.
            var stock = _stockOrganizationalUnitIds;
            return stock is null ? OrganizationalUnits : [.. OrganizationalUnits.Where(it => stock.Contains(it.Id))];
        }
    }
    /// <summary>
    /// Null means no stock unit list was given, so StockOrganizationalUnits returns every unit.
    /// </summary>
    private readonly HashSet<int>? _stockOrganizationalUnitIds;

    /// <summary>Locations filtered to the chosen organizational units; the candidate locations when
    /// none are chosen.</summary>
    public IReadOnlyList<ProductLocation> LocationsIn(IReadOnlyCollection<int> organizationalUnitIds)
    {
        // An empty choice returns the candidate Locations, not AllLocations. A location with no
        // OrganizationalUnitId never matches a non-empty choice.
        return organizationalUnitIds.Count == 0
            ? Locations
            : [.. AllLocations.Where(it => it.OrganizationalUnitId is { } id && organizationalUnitIds.Contains(id))];
    }
    /// <summary>
    /// FirstOrDefault on a tuple list returns a default tuple whose Name is null when no id
    /// matches, so for example id 7 with no match gives "#7".
    /// </summary>
    public string OrganizationalUnitName(int id) => OrganizationalUnits.FirstOrDefault(it => it.Id == id).Name ?? $"#{id}";
    /// <summary>
    /// The candidate list is searched first and AllLocations second, so a location outside the
    /// pickers still shows by name.
    /// </summary>
    public string LocationName(int id) => (Locations.FirstOrDefault(it => it.Id == id)
        ?? AllLocations.FirstOrDefault(it => it.Id == id))?.DisplayName
        ?? $"#{id}";
    /// <summary>
    /// Names, including "#id" fallbacks, are sorted before they are joined, so the text does not
    /// depend on the order of the ids.
    /// </summary>
    public string LocationText(IEnumerable<int> locationIds) => string.Join(", ", locationIds.Select(LocationName).OrderBy(it => it, StringComparer.CurrentCultureIgnoreCase));
    public string CategoryName(int id) => Categories.FirstOrDefault(it => it.Id == id)?.DisplayName ?? $"#{id}";
    public string SearchTagName(int id)
    {
        var tag = SearchTags.FirstOrDefault(it => it.Id == id);
        // Example: a tag "Red" whose type is "Colour" shows as "Red (Colour)". A tag with an
        // unknown type id 3 shows as "Red (#3)".
        return tag is null ? $"#{id}" : $"{tag.DisplayName} ({SearchTagTypeName(tag.TagTypeId)})";
    }
    public string SearchTagTypeName(int id) => SearchTagTypes.FirstOrDefault(it => it.Id == id)?.DisplayName ?? $"#{id}";
    public string PriceTypeName(int id) => PriceTypes.FirstOrDefault(it => it.Id == id)?.DisplayName ?? $"#{id}";
    public ProductAttribute? Attribute(int id) => Attributes.FirstOrDefault(it => it.Id == id);
    /// <summary>
    /// AttributeLabel falls back from DisplayName to SystemName and then to "#id".
    /// </summary>
    public string AttributeName(int id) => Attribute(id) is { } attribute ? AttributeLabel(attribute) : $"#{id}";
    public static string AttributeLabel(ProductAttribute attribute) => attribute.DisplayName ?? attribute.SystemName ?? $"#{attribute.Id}";

    /// <summary>The ready string options of a string-options attribute (empty otherwise) - for
    /// dropdown-style cell editors.</summary>
    public IReadOnlyList<string> AttributeOptions(int id)
    {
        // Any kind other than string options, and any unknown attribute, gives an empty list.
        if (Attribute(id) is not { Kind: ProductAttributeKind.StringOptions } attribute)
        {
            return [];
        }
        // Options are filtered by IsEnabled and sorted by Order, and blank strings are removed, so
        // dropdowns and the matching in AttributeUpdate and NormalizeAttributeText see the same
        // list.
        return attribute.Options.Where(it => it.IsEnabled).OrderBy(it => it.Order).Select(it => it.StringValue)
            .Where(it => !string.IsNullOrEmpty(it)).ToList();
    }

    /// <summary>Inventory filter on one attribute value, typed by the attribute kind: string, options,
    /// memo and url as a pattern, int/decimal as an exact point (same value twice), date as one local
    /// day, boolean as equality. Null when the pattern does not parse into the kind.</summary>
    internal InventoryAttributeValueFilter? AttributeFilter(int id, string? value)
    {
        // An unknown or filtered-out attribute, or a blank value, gives no filter.
        if (Attribute(id) is not { } attribute || string.IsNullOrWhiteSpace(value))
        {
            return null;
        }
        // The trimmed text goes through as the pattern for text kinds and is parsed for typed
        // kinds.
        var pattern = value.Trim();
        var filter = new InventoryAttributeValueFilter { InventoryAttributeId = id };
        switch (attribute.Kind)
        {
            case ProductAttributeKind.String:
            case ProductAttributeKind.StringOptions:
                filter.StringValuePattern = pattern.ToOptional();
                return filter;
            case ProductAttributeKind.Memo:
                filter.MemoValuePattern = pattern.ToOptional();
                return filter;
            case ProductAttributeKind.Url:
                filter.UrlValuePattern = pattern.ToOptional();
                return filter;
            // Int and decimal become a range with equal ends, so they match only that exact value.
            // If parsing fails, the switch falls through to return null.
            case ProductAttributeKind.Int when TryInt(pattern, out var int_):
                filter.IntValueRange = Qualara.Core.Contract.Api.Range.Create<int?>(int_, int_).ToOptional();
                return filter;
            case ProductAttributeKind.Decimal when TryDecimal(pattern, out var dec):
                filter.DecimalValueRange = Qualara.Core.Contract.Api.Range.Create<decimal?>(dec, dec).ToOptional();
                return filter;
            // Example: a parsed day at local midnight becomes the range 00:00 up to
            // 23:59:59.9999999 on that day.
            case ProductAttributeKind.Date when TryDate(pattern, out var date):
                // One local day: a DateTimeOffset point is exact to the tick, which no stored value has.
                filter.DateValueRange = Qualara.Core.Contract.Api.Range.Create<DateTimeOffset?>(date, date.AddDays(1).AddTicks(-1)).ToOptional();
                return filter;
            // The boolean filter is set as equality, not as a range.
            case ProductAttributeKind.Boolean when TryBool(pattern, out var bool_):
                filter.BoolValue = bool_.ToOptional();
                return filter;
        }
        return null;
    }

    /// <summary>The AttributeValues replace entry for a cell. Blank removes the value; unparseable text
    /// fails the cell with Hint carrying that text (or the option list); a string-options value must
    /// name one of the options.</summary>
    internal (IModelUpdateContract<ProductUpdateModel>? Entry, string? Hint) AttributeUpdate(int id, string? value)
    {
        // The hint carries "#id" so the failed cell names the attribute it could not find.
        if (Attribute(id) is not { } attribute)
        {
            return (null, $"#{id}");
        }
        // Blank or whitespace-only text removes the product's value instead of storing an empty
        // string.
        if (string.IsNullOrWhiteSpace(value))
        {
            return (new RemoveProductAttributeValueModelUpdate { ProductAttributeId = id }, null);
        }
        var text = value.Trim();
        var set = new SetProductAttributeValueModelUpdate { ProductAttributeId = id };
        switch (attribute.Kind)
        {
            case ProductAttributeKind.String:
                set.StringValue = ((string?)text).ToOptionalNullableRefType();
                return (set, null);
            case ProductAttributeKind.StringOptions:
                // Matching ignores case, but the option's own spelling is stored. For example,
                // "red" against option "Red" stores "Red". With no match, the hint lists the
                // allowed options.
                if (AttributeOptions(id).FirstOrDefault(it => string.Equals(it, text, StringComparison.CurrentCultureIgnoreCase)) is not { } option)
                {
                    return (null, string.Join(", ", AttributeOptions(id)));
                }
                set.StringValue = ((string?)option).ToOptionalNullableRefType();
                return (set, null);
            case ProductAttributeKind.Memo:
                set.MemoValue = ((string?)text).ToOptionalNullableRefType();
                return (set, null);
            case ProductAttributeKind.Url:
                set.UrlValue = ((string?)text).ToOptionalNullableRefType();
                return (set, null);
            case ProductAttributeKind.Int when TryInt(text, out var int_):
                set.IntValue = int_.ToOptional();
                return (set, null);
            case ProductAttributeKind.Decimal when TryDecimal(text, out var dec):
                set.DecimalValue = dec.ToOptional();
                return (set, null);
            case ProductAttributeKind.Date when TryDate(text, out var date):
                set.DateValue = date.ToOptional();
                return (set, null);
            case ProductAttributeKind.Boolean when TryBool(text, out var bool_):
                set.BoolValue = bool_.ToOptional();
                return (set, null);
        }
        // Reached when a typed kind fails to parse. The hint is the trimmed text that was
        // rejected.
        return (null, text);
    }

    /// <summary>Current value of a product's attribute value row, displayable.</summary>
    public string AttributeText(ProductRow product, int id)
    {
        // Empty when the product has no value row for this attribute, or when the attribute is
        // unknown or filtered out.
        if (product.AttributeValues.FirstOrDefault(it => it.ProductAttributeId == id) is not { } value
            || Attribute(id) is not { } attribute)
        {
            return string.Empty;
        }
        // Formats each kind the same way NormalizeAttributeText does, so a stored value and a
        // typed-in value give the same text.
        return attribute.Kind switch
        {
            ProductAttributeKind.String or ProductAttributeKind.StringOptions => value.StringValue ?? string.Empty,
            ProductAttributeKind.Memo => value.MemoValue ?? string.Empty,
            ProductAttributeKind.Url => value.UrlValue ?? string.Empty,
            ProductAttributeKind.Int => value.IntValue?.ToString(CultureInfo.CurrentCulture) ?? string.Empty,
            ProductAttributeKind.Decimal => value.DecimalValue is { } dec ? DecimalText(dec) : string.Empty,
            ProductAttributeKind.Date => value.DateValue?.ToString("d", CultureInfo.CurrentCulture) ?? string.Empty,
            ProductAttributeKind.Boolean => value.BoolValue is { } bool_ ? (bool_ ? "ja" : "nej") : string.Empty,
            _ => string.Empty,
        };
    }

    /// <summary>Canonical text for a typed cell value (numbers and dates re-formatted, options matched
    /// case-insensitively); unparseable text passes through unchanged.</summary>
    public string NormalizeAttributeText(int id, string? value)
    {
        // Blank input or an unknown attribute normalizes to empty.
        if (string.IsNullOrWhiteSpace(value) || Attribute(id) is not { } attribute)
        {
            return string.Empty;
        }
        var text = value.Trim();
        // Text that does not parse, and string, memo and url kinds, fall through to the trimmed
        // text unchanged.
        return attribute.Kind switch
        {
            ProductAttributeKind.Int when TryInt(text, out var int_) => int_.ToString(CultureInfo.CurrentCulture),
            ProductAttributeKind.Decimal when TryDecimal(text, out var dec) => DecimalText(dec),
            ProductAttributeKind.Date when TryDate(text, out var date) => date.ToString("d", CultureInfo.CurrentCulture),
            ProductAttributeKind.Boolean when TryBool(text, out var bool_) => bool_ ? "ja" : "nej",
            ProductAttributeKind.StringOptions when AttributeOptions(id)
                .FirstOrDefault(it => string.Equals(it, text, StringComparison.CurrentCultureIgnoreCase)) is { } option => option,
            _ => text,
        };
    }

    /// <summary>
    /// "G29" prints a decimal without trailing zeros, so 1.50 shows as "1.5".
    /// </summary>
    private static string DecimalText(decimal value) => value.ToString("G29", CultureInfo.CurrentCulture);
    private static bool TryInt(string text, out int value) => int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);
    private static bool TryDecimal(string text, out decimal value) => decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out value);
    private static bool TryDate(string text, out DateTimeOffset value)
    {
        // Parsed with the current culture, the same culture used to format dates, so a date shown
        // by AttributeText parses back to the same day.
        var ok = DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out var date);
        // Only the date part is kept. The offset is the local offset for that midnight.
        value = ok ? new DateTimeOffset(date.Date) : default;
        return ok;
    }
    private static bool TryBool(string text, out bool value)
    {
        // Lowercased with the invariant culture, so "JA", "Yes" and "TRUE" all match.
        switch (text.ToLowerInvariant())
        {
            // "x" counts as true and has no false counterpart. Any word not listed here fails to
            // parse.
            case "ja" or "yes" or "true" or "1" or "x":
                value = true;
                return true;
            case "no" or "nej" or "false" or "0":
                value = false;
                return true;
            default:
                value = false;
                return false;
        }
    }

    /// <summary>
    /// These kinds are the ones the switches in AttributeFilter, AttributeUpdate and AttributeText
    /// handle. Attributes of any other kind are dropped in the constructor.
    /// </summary>
    private static readonly HashSet<ProductAttributeKind> SupportedAttributeKinds =
    [
        ProductAttributeKind.String,
        ProductAttributeKind.StringOptions,
        ProductAttributeKind.Memo,
        ProductAttributeKind.Url,
        ProductAttributeKind.Int,
        ProductAttributeKind.Decimal,
        ProductAttributeKind.Date,
        ProductAttributeKind.Boolean,
    ];
}
