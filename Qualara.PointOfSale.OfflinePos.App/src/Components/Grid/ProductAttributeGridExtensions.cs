/*
 * Builds a grid column over product hits from a store product attribute, reading each hit's value
 * through a caller-supplied extras lookup. The column starts hidden, and the attribute's kind
 * picks the filter and which of the text, number and date accessors are set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store;
using ProductAttributeInfo = Qualara.PointOfSale.OfflinePos.Store.ProductAttributeInfo;
using ProductAttributeKind = Qualara.Inventory.Web.ServiceClients.ProductAttributeKind;

namespace Qualara.PointOfSale.OfflinePos.App.Components.Grid;

public static class ProductAttributeGridExtensions
{
    /// <summary>
    /// Numbers are formatted with this culture, so 1234.567 shows as "1234,57" under "0.##" with no
    /// thousands grouping.
    /// </summary>
    static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    public static GridColumn<ProductHit> ToGridColumn(
        this ProductAttributeInfo attribute,
        Func<ProductHit, ProductTableExtras?> extras)
    {
        // Null when the extras are missing or the product has no value for this attribute, which
        // makes every accessor below yield empty or null.
        AttributeValue? Cell(ProductHit hit) => extras(hit)?.Attributes.GetValueOrDefault(attribute.Id);

        // The filter checks options first, so an options attribute gets the Options filter even if
        // it is numeric. Date text must match dd-MM-yyyy exactly, or the date is null.
        return new GridColumn<ProductHit>
        {
            Key = "InventoryAttribute_" + attribute.SystemName,
            Caption = attribute.DisplayName,
            InitiallyHidden = true,
            Filter = attribute.IsOptions ? GridFilterKind.Options
                : attribute.IsNumeric ? GridFilterKind.NumberRange
                : attribute.Kind == ProductAttributeKind.Date ? GridFilterKind.DateRange
                : GridFilterKind.Text,
            Text = it => Cell(it) is { } v
                ? (v.Number is { } n && attribute.IsNumeric ? n.ToString("0.##", Danish) : v.Text ?? "")
                : "",
            Number = attribute.IsNumeric ? it => Cell(it)?.Number is { } n ? (decimal)n : null : null,
            Date = attribute.Kind == ProductAttributeKind.Date
                ? it => DateTime.TryParseExact(Cell(it)?.Text, "dd-MM-yyyy", CultureInfo.InvariantCulture,
                        DateTimeStyles.None, out var date)
                    ? new DateTimeOffset(date)
                    : null
                : null
        };
    }
}
