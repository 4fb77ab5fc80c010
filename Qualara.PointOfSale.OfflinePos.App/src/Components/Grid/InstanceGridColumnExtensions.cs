/*
 * Builds the column definitions for a grid of product instance rows and turns the grid's filter
 * state back into values for server-side filtering. InstanceColumns returns GridColumn values in a
 * fixed order. Each column pairs a key and a translated caption with text, number, date or flag
 * projections and a filter kind. Columns backed by choices or by the availability states are
 * marked as server filtered and map IDs back to option names through OptionOfId. ServerFilters
 * later reads the chosen option names out of GridState by those same column keys and turns them
 * into availability states and store, category and supplier IDs, so keys and option texts must
 * agree between the two paths. InstanceServerFilters carries that result and folds it into one
 * comparable Key string.
 */
using System.Globalization;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Components.Grid;

/// <summary>
/// The product instance grid's columns, as <see cref="GridColumn{T}"/> values over the listing's rows.
/// Numbers, dates and flags project the typed row value, texts are formatted as displayed. The columns
/// shown by default are ProductIdentifier, ProductInstanceIdentifier, ProductInstanceSerialNumber,
/// ProductInstanceRegistrationNumber, ProductInstanceDisplayName, ProductName, Availability, IsUsed,
/// ProductInstanceCurrentOwner and SalesPrice.
/// </summary>
public static class InstanceGridColumnExtensions
{
    /// <summary>
    /// The da-DK culture is fetched once and reused for every number cell, so output does not
    /// depend on the machine's culture. "N2" gives two decimals with Danish grouping, for example
    /// 1234.5 becomes "1.234,50". "0.##" gives at most two decimals and no grouping, so 2.5 becomes
    /// "2,5" and 3 becomes "3". The date cells pass no culture to ToString and format with the
    /// current culture instead.
    /// </summary>
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    /// <summary>The availability states offered by the "Availability" filter, in display order.</summary>
    public static readonly ProductInstanceAvailabilityState[] AvailabilityStates =
        [ProductInstanceAvailabilityState.Available, ProductInstanceAvailabilityState.NotAvailable,
         ProductInstanceAvailabilityState.Foreign, ProductInstanceAvailabilityState.Reserved,
         ProductInstanceAvailabilityState.InStock, ProductInstanceAvailabilityState.NotInStock,
         ProductInstanceAvailabilityState.NegativeStockCount];

    /// <summary>The choices for the "Lagerenhed", "Produktkategori" and "Primærleverandør" columns, each
    /// carrying IDs and names.</summary>
    public sealed record InstanceChoices(
        IReadOnlyList<NamedItem> Stores,
        IReadOnlyList<NamedItem> Categories,
        IReadOnlyList<NamedItem> Suppliers);

    /// <summary>The instance grid's server filters: the chosen availability states, and the chosen store,
    /// category and supplier IDs when the matching choices are supplied.</summary>
    public static InstanceServerFilters ServerFilters(this GridState grid, Texts t, InstanceChoices? choices)
        => new(grid.ChosenAvailability(t),
               grid.ChosenIds("ActualStockOrganizationalUnit", choices?.Stores),
               grid.ChosenIds("ProductCategory", choices?.Categories),
               grid.ChosenIds("MainSupplierActor", choices?.Suppliers));

    /// <summary>A hidden-by-default options column: with choices it offers their names and is filtered on the
    /// server by ID (<see cref="GridColumn{T}.IsServerFiltered"/>), without choices it is a plain
    /// client-filtered column.</summary>
    private static GridColumn<InstanceListItem> ChoiceColumn(string key, string caption,
        Func<InstanceListItem, string> text, IReadOnlyList<NamedItem>? items)
        => items is { Count: > 0 }
            ? new GridColumn<InstanceListItem>
            {
                Key = key,
                Caption = caption,
                Filter = GridFilterKind.Options,
                Text = text,
                InitiallyHidden = true,
                IsServerFiltered = true,
                Options = [.. items.Select(it => it.Name).Distinct()],
                OptionOfId = id => items.FirstOrDefault(it => it.Id == id)?.Name,
            }
            : new GridColumn<InstanceListItem>
            {
                Key = key,
                Caption = caption,
                Filter = GridFilterKind.Options,
                Text = text,
                InitiallyHidden = true,
            };

    /// <summary>
    /// Builds one column per row field and returns them in this order. Text projections turn null
    /// values into "" so the grid receives no null cell text. storeName resolves a row's store ID
    /// for the "Lagerenhed" cell, and a null result also becomes "". When choices is null, or a
    /// list in it is empty, the store, category and supplier columns fall back to client-filtered
    /// option columns with no option list. The store column is written inline but follows the same
    /// two cases as ChoiceColumn, with storeName supplying its cell text.
    /// </summary>
    public static IReadOnlyList<GridColumn<InstanceListItem>> InstanceColumns(this Texts t,
        Func<int, string> storeName, InstanceChoices? choices = null)
        => new[]
        {
            new GridColumn<InstanceListItem>
            {
                // Keys are the identifiers that ChosenAvailability and ChosenIds look up in
                // GridState. Renaming "Availability", "ActualStockOrganizationalUnit",
                // "ProductCategory" or "MainSupplierActor" here without the matching lookup would
                // drop that server filter. Columns that set no Filter use GridColumn's own default
                // filter kind.
                Key = "ProductIdentifier",
                Caption = t["Produktnr."],
                Text = it => it.ProductIdentifier ?? "",
            },
            new GridColumn<InstanceListItem>
            {
                Key = "ProductInstanceIdentifier",
                Caption = t["Post"],
                Text = it => it.Identifier ?? "",
            },
            new GridColumn<InstanceListItem>
            {
                Key = "ProductInstanceSerialNumber",
                Caption = t["Serienr."],
                Text = it => it.SerialNumber ?? "",
            },
            new GridColumn<InstanceListItem>
            {
                Key = "ProductInstanceRegistrationNumber",
                Caption = t["Reg. nr."],
                Text = it => it.RegistrationNumber ?? "",
            },
            new GridColumn<InstanceListItem>
            {
                Key = "ProductInstanceExternalNumber",
                Caption = t["Eksternt nummer"],
                Text = it => it.ExternalNumber ?? "",
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "ProductInstanceDisplayName",
                Caption = t["Navn"],
                Text = it => it.DisplayName ?? "",
            },
            new GridColumn<InstanceListItem>
            {
                Key = "ProductName",
                Caption = t["Produkt"],
                Text = it => it.ProductName ?? "",
            },
            new GridColumn<InstanceListItem>
            {
                Key = "Availability",
                Caption = t["Tilgængelighed"],
                Filter = GridFilterKind.Options,
                Text = it => it.Availability(t).Text,
                Status = it => new StatusMark(it.Availability(t).Tone),
                Options = [.. AvailabilityStates.Select(it => AvailabilityStateName(t, it))],
                IsServerFiltered = true,
                OptionOfId = id => Enum.IsDefined((ProductInstanceAvailabilityState)id)
                    ? AvailabilityStateName(t, (ProductInstanceAvailabilityState)id)
                    : null,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "IsUsed",
                Caption = t["Brugtmoms"],
                Filter = GridFilterKind.YesNo,
                Text = it => it.IsUsed ? t["Ja"] : "",
                Flag = it => it.IsUsed,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "IsSerialNumberAutomaticallyGenerated",
                Caption = t["Autogenereret serienr."],
                Filter = GridFilterKind.YesNo,
                InitiallyHidden = true,
                Text = it => it.IsSerialNumberAutomaticallyGenerated ? t["Ja"] : "",
                Flag = it => it.IsSerialNumberAutomaticallyGenerated,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "ProductInstanceCurrentOwner",
                Caption = t["Aktuel ejer"],
                Text = it => it.Owner ?? "",
            },
            new GridColumn<InstanceListItem>
            {
                Key = "SalesPrice",
                Caption = t["Salgspris"],
                Filter = GridFilterKind.NumberRange,
                Text = it => it.SalesPrice?.ToString("N2", Danish) ?? "",
                Number = it => it.SalesPrice,
                Sum = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "CostPrice",
                Caption = t["Kostpris"],
                Filter = GridFilterKind.NumberRange,
                Text = it => it.CostPrice.ToString("N2", Danish),
                Number = it => it.CostPrice,
                Sum = true,
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "ProductInstanceCreatedAt",
                Caption = t["Oprettet"],
                Filter = GridFilterKind.DateRange,
                Text = it => it.CreatedAt.ToLocalTime().ToString("dd-MM-yyyy"),
                Date = it => it.CreatedAt,
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "VariantDisplayName",
                Caption = t["Variant"],
                Text = it => it.VariantName ?? "",
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "Barcode",
                Caption = t["Stregkode"],
                Text = it => it.Barcode ?? "",
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "SoldAt",
                Caption = t["Solgt"],
                Filter = GridFilterKind.DateRange,
                Text = it => it.SoldAt?.ToLocalTime().ToString("dd-MM-yyyy") ?? "",
                Date = it => it.SoldAt,
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "isSecondHand",
                Caption = t["Brugt"],
                Filter = GridFilterKind.YesNo,
                Text = it => it.IsSecondHand ? t["Ja"] : "",
                Flag = it => it.IsSecondHand,
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "AvailableCount",
                Caption = t["Disponibel"],
                Filter = GridFilterKind.NumberRange,
                Text = it => it.Available.ToString("0.##", Danish),
                Number = it => it.Available,
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "ReservedCount",
                Caption = t["Reserveret"],
                Filter = GridFilterKind.NumberRange,
                Text = it => it.Reserved.ToString("0.##", Danish),
                Number = it => it.Reserved,
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "DiscountSalesPrice",
                Caption = t["Rabatpris"],
                Filter = GridFilterKind.NumberRange,
                Text = it => it.DiscountSalesPrice?.ToString("N2", Danish) ?? "",
                Number = it => it.DiscountSalesPrice,
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "PurchasePrice",
                Caption = t["Købspris"],
                Filter = GridFilterKind.NumberRange,
                Text = it => it.PurchasePrice?.ToString("N2", Danish) ?? "",
                Number = it => it.PurchasePrice,
                Sum = true,
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "ServiceInitiationDate",
                Caption = t["Service opstartsdato"],
                Filter = GridFilterKind.DateRange,
                Text = it => it.ServiceInitiationDate?.ToLocalTime().ToString("dd-MM-yyyy") ?? "",
                Date = it => it.ServiceInitiationDate,
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "ConstructionDate",
                Caption = t["Produktionsdato"],
                Filter = GridFilterKind.DateRange,
                Text = it => it.ConstructionDate?.ToLocalTime().ToString("dd-MM-yyyy") ?? "",
                Date = it => it.ConstructionDate,
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "LastServicedAt",
                Caption = t["Seneste service"],
                Filter = GridFilterKind.DateRange,
                Text = it => it.LastServicedAt?.ToLocalTime().ToString("dd-MM-yyyy") ?? "",
                Date = it => it.LastServicedAt,
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "ProductInstanceUpdatedAt",
                Caption = t["Opdateret"],
                Filter = GridFilterKind.DateRange,
                Text = it => it.UpdatedAt?.ToLocalTime().ToString("dd-MM-yyyy") ?? "",
                Date = it => it.UpdatedAt,
                InitiallyHidden = true,
            },
            choices?.Stores is { Count: > 0 } storeChoices
                ? new GridColumn<InstanceListItem>
                {
                    Key = "ActualStockOrganizationalUnit",
                    Caption = t["Lagerenhed"],
                    Filter = GridFilterKind.Options,
                    Text = it => it.StockOrganizationalUnitId.HasValue
                        ? storeName(it.StockOrganizationalUnitId.Value) ?? ""
                        : "",
                    Options = [.. storeChoices.Select(it => it.Name).Distinct()],
                    InitiallyHidden = true,
                    IsServerFiltered = true,
                    OptionOfId = id => storeChoices.FirstOrDefault(it => it.Id == id)?.Name,
                }
                : new GridColumn<InstanceListItem>
                {
                    Key = "ActualStockOrganizationalUnit",
                    Caption = t["Lagerenhed"],
                    Filter = GridFilterKind.Options,
                    Text = it => it.StockOrganizationalUnitId.HasValue
                        ? storeName(it.StockOrganizationalUnitId.Value) ?? ""
                        : "",
                    InitiallyHidden = true,
                },
            ChoiceColumn("ProductCategory", t["Produktkategori"], it => it.CategoryName ?? "",
                choices?.Categories),
            new GridColumn<InstanceListItem>
            {
                Key = "StockCount",
                Caption = t["Lagerantal"],
                Filter = GridFilterKind.NumberRange,
                Text = it => it.StockCount?.ToString("0.##", Danish) ?? "",
                Number = it => it.StockCount,
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "StockCountTotal",
                Caption = t["Lagerantal i alt"],
                Filter = GridFilterKind.NumberRange,
                Text = it => it.StockCountTotal?.ToString("0.##", Danish) ?? "",
                Number = it => it.StockCountTotal,
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "AvailableCountTotal",
                Caption = t["Disponibel i alt"],
                Filter = GridFilterKind.NumberRange,
                Text = it => it.AvailableCountTotal?.ToString("0.##", Danish) ?? "",
                Number = it => it.AvailableCountTotal,
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "ReservedCountTotal",
                Caption = t["Reserveret i alt"],
                Filter = GridFilterKind.NumberRange,
                Text = it => it.ReservedCountTotal?.ToString("0.##", Danish) ?? "",
                Number = it => it.ReservedCountTotal,
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "OriginalStockDate",
                Caption = t["Oprindelig lagerdato"],
                Filter = GridFilterKind.DateRange,
                Text = it => it.OriginalStockDate?.ToLocalTime().ToString("dd-MM-yyyy") ?? "",
                Date = it => it.OriginalStockDate,
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "LastAdditionDate",
                Caption = t["Seneste tilgang"],
                Filter = GridFilterKind.DateRange,
                Text = it => it.LastAdditionDate?.ToLocalTime().ToString("dd-MM-yyyy") ?? "",
                Date = it => it.LastAdditionDate,
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "LastRemovalDate",
                Caption = t["Seneste afgang"],
                Filter = GridFilterKind.DateRange,
                Text = it => it.LastRemovalDate?.ToLocalTime().ToString("dd-MM-yyyy") ?? "",
                Date = it => it.LastRemovalDate,
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "MainSupplierIdentifier",
                Caption = t["Leverandørens produktnr."],
                Text = it => it.MainSupplierIdentifier ?? "",
                InitiallyHidden = true,
            },
            ChoiceColumn("MainSupplierActor", t["Primærleverandør"], it => it.MainSupplierName ?? "",
                choices?.Suppliers),
            new GridColumn<InstanceListItem>
            {
                Key = "StockValue",
                Caption = t["Lagerværdi"],
                Filter = GridFilterKind.NumberRange,
                Text = it => it.StockValue?.ToString("N2", Danish) ?? "",
                Number = it => it.StockValue,
                Sum = true,
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "Address",
                Caption = t["Adresse"],
                Text = it => it.Address ?? "",
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "AddressLine1",
                Caption = t["Adresselinje 1"],
                Text = it => it.AddressLine1 ?? "",
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "PostalCode",
                Caption = t["Postnr."],
                Text = it => it.PostalCode ?? "",
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "PostalDistrict",
                Caption = t["By"],
                Text = it => it.PostalDistrict ?? "",
                InitiallyHidden = true,
            },
            new GridColumn<InstanceListItem>
            {
                Key = "Country",
                Caption = t["Land"],
                Text = it => it.Country ?? "",
                InitiallyHidden = true,
            },
        };

    /// <summary>The availability column's tone and text, in priority order: sold, reserved, available,
    /// available elsewhere, else not available.</summary>
    public static (string Tone, string Text) Availability(this InstanceListItem item, Texts t)
    {
        // The checks run from the top, and the first match wins. A sold item shows "neutral" even
        // when it still has reservations. For example, IsSold false, Reserved 0, Available 0 and
        // AvailableElsewhere 1 gives ("info", ...). Only counts above zero count, so an Available
        // of -2 with nothing elsewhere falls through to ("danger", ...). The tone string feeds the
        // StatusMark of the Availability column, and the text becomes the cell text. These texts
        // are distinct from the filter option names, which come from AvailabilityStateName.
        if (item.IsSold) return ("neutral", t["Solgt"]);
        if (item.Reserved > 0m) return ("warn", t["Reserveret"]);
        if (item.Available > 0m) return ("ok", t["Tilgængelig"]);
        // This line is reached only when the item is unsold and has no reservation and no local
        // availability. A positive count at another location then decides the "info" tone.
        if (item.AvailableElsewhere > 0m) return ("info", t["Tilgængelig andetsteds"]);
        return ("danger", t["Ikke tilgængelig"]);
    }

    /// <summary>The displayed name of an availability state, also used as the filter's option.</summary>
    public static string AvailabilityStateName(Texts t, ProductInstanceAvailabilityState state)
        => t[state switch
        {
            ProductInstanceAvailabilityState.Available => Texts.K("Lagertal"),
            ProductInstanceAvailabilityState.NotAvailable => Texts.K("Ikke tilgængelig"),
            ProductInstanceAvailabilityState.Reserved => Texts.K("Reserveret"),
            ProductInstanceAvailabilityState.InStock => Texts.K("På lager"),
            ProductInstanceAvailabilityState.NotInStock => Texts.K("Ikke på lager"),
            ProductInstanceAvailabilityState.NegativeStockCount => Texts.K("Negativt lagertal"),
            ProductInstanceAvailabilityState.Foreign => Texts.K("Fremmed"),
            _ => throw ExhaustiveMatch.Failed(state),
        }];

    /// <summary>The states chosen in the grid's availability filter (<see cref="AvailabilityStates"/>), null
    /// when the filter is not set.</summary>
    public static IReadOnlyList<ProductInstanceAvailabilityState>? ChosenAvailability(this GridState grid,
        Texts t)
    {
        // names is null when the grid is null, when no "Availability" filter is stored, or when
        // that filter carries no Options. Any of these means the availability filter is not set.
        var names = grid?.Filters.GetValueOrDefault("Availability")?.Options;
        // Each state's display name is rebuilt with t and compared with the chosen names. This
        // only matches if t yields the same strings it gave when the column's Options were built.
        // The result keeps the order of AvailabilityStates, not the order of choice. For example,
        // names ["På lager", "Reserveret"] give [Reserved, InStock]. Names matching no state are
        // dropped, so a set filter with no match returns an empty list rather than null or a
        // sentinel.
        return names is null ? null : AvailabilityStates.Where(it => names.Contains(AvailabilityStateName(t, it))).ToList();
    }

    /// <summary>The IDs of the <paramref name="items"/> chosen in the grid's filter for <paramref name="key"/>:
    /// null when there are no items, no filter, or every item is chosen; [-1] when none of the chosen names
    /// matches an item.</summary>
    private static IReadOnlyList<int>? ChosenIds(this GridState? grid, string key, IReadOnlyList<NamedItem>? items)
    {
        // The lookup tolerates a null grid, a missing filter entry and a filter without Options.
        // In each of these cases names is null.
        var names = grid?.Filters.GetValueOrDefault(key)?.Options;
        // Without items the column was built as a client-filtered column with no server options.
        // No ID list can then be formed, and the server filter stays unset.
        if (items is not { Count: > 0 } || names is null) return null;

        // Items are matched by name, not by ID. Several items sharing one name are therefore all
        // selected when that name is chosen; the column's Options list shows such a name only once
        // because of Distinct. For example, items {1 "A", 2 "B", 3 "A"} with names ["A"] give ids
        // [1, 3]. The IDs keep the order of items.
        var ids = items.Where(it => names.Contains(it.Name)).Select(it => it.Id).ToList();
        // If every item was chosen, the filter would not narrow anything, so null is returned.
        // With the items above, names ["A", "B"] give three IDs for three items and return null.
        // If nothing matched, for example names [] or only unknown names, [-1] is returned. This
        // keeps the filter non-null, so an empty choice still restricts the query instead of
        // reading as unfiltered. Any other count returns the IDs themselves, such as [2] for names
        // ["B"].
        return ids.Count != items.Count ? ids.Count is 0 ? [-1] : ids : null;
    }

    /// <summary>
    /// The instance grid's server filters: the chosen availability states and the chosen store, category and
    /// supplier IDs, each null when not filtered. <see cref="Key"/> folds the values into one string.
    /// </summary>
    public sealed record InstanceServerFilters(
        IReadOnlyList<ProductInstanceAvailabilityState>? Availability,
        IReadOnlyList<int>? StoreIds,
        IReadOnlyList<int>? CategoryIds,
        IReadOnlyList<int>? SupplierIds)
    {
        /// <summary>
        /// Records compare list-typed members by reference, so two InstanceServerFilters with equal
        /// contents but different list instances are unequal as records. Key instead gives the same
        /// string for the same contents and order. Availability is written by the states' integer
        /// values. For example, Availability null, StoreIds [4, 7], CategoryIds [-1] and
        /// SupplierIds null give "-|4,7|-1|-". The four segments always appear in this order,
        /// separated by '|'.
        /// </summary>
        public string Key =>
            $"{Join(Availability?.Select(it => (int)it))}|{Join(StoreIds)}|{Join(CategoryIds)}|{Join(SupplierIds)}";

        /// <summary>
        /// A null list becomes "-" and an empty list becomes "", so "not filtered" and "filtered to
        /// nothing" produce different keys. The sentinel list [-1] becomes "-1". The '|' separators
        /// keep that apart from a null segment's "-".
        /// </summary>
        private static string Join(IEnumerable<int>? ids) => ids is null ? "-" : string.Join(",", ids);
    }
}
