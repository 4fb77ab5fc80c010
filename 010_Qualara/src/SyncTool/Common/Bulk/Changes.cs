/*
 * Two bulk product changes, each limited to a set of chosen organizational units. The purchase
 * quantity change loads each unit's current settings in Plan and keeps the resulting per-product
 * unit plans in a field. ApplyOne writes from that field, so if Plan has not run on the same
 * instance, no unit settings are written. The location change works out a product's locations
 * before and after from the catalog, and turns the difference into remove and add updates. Both
 * build localized descriptions and error messages through the given text lookup.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Inventory.Web.ServiceClients;
using ExhaustiveMatching;

namespace Qualara.SyncTool.Common.Bulk;

/// <summary>Sets the purchase quantity settings — minimum and maximum purchase quantity and the delivery packet size — in each chosen organizational unit.</summary>
public sealed class PurchaseQuantityChange : PerOrgUnitProductChange
{
  /// <summary>The minimum purchase quantity; <c>null</c> keeps the current value.</summary>
  public int? MinQuantity { get; set; }

  /// <summary>The maximum purchase quantity; <c>null</c> keeps the current value.</summary>
  public int? MaxQuantity { get; set; }

  /// <summary>The delivery packet size; <c>null</c> keeps the current value.</summary>
  public int? DeliveryPacketSize { get; set; }

  /// <summary>
  /// Passes the text lookup, so unset values appear as the localized keep text, while plan before
  /// and after texts pass null and show "–".
  /// </summary>
  public override string Describe(ProductBulkCatalog catalog, Func<string, string> text) =>
    string.Format(text("BulkChangePurchaseQuantityFormat"), Text(MinQuantity, MaxQuantity, DeliveryPacketSize, text)) + UnitsSuffix(catalog);

  public override string? Validate(ProductBulkCatalog catalog, Func<string, string> text)
  {
    // With all three unset there is nothing to write, so this is reported as a validation message
    // rather than planned.
    if (MinQuantity is null && MaxQuantity is null && DeliveryPacketSize is null)
    {
      return text("BulkChangePurchaseQuantityNone");
    }
    // Lifted comparisons with null are false, so only the values that are set are checked; for
    // example, a null minimum with a maximum of -1 still fails.
    if (MinQuantity < 0 || MaxQuantity < 0 || DeliveryPacketSize < 0)
    {
      return text("BulkChangePurchaseQuantityNegative");
    }
    return null;
  }

  /// <summary>
  /// Loads the current settings in each organizational unit and plans every (unit, product) pair. Remembers the plan for the run.
  /// </summary>
  public override IReadOnlyList<BulkPlanItem> Plan(ProductBulkClient client, ProductBulkCatalog catalog, IReadOnlyList<ProductRow> products,
    Func<string, string> text, CancellationToken cancellationToken)
  {
    List<int?> units = Units();
    List<int> ids = [.. products.Select(it => it.Id)];
    // A null unit reuses the given product rows; a concrete unit loads rows carrying that unit's
    // settings. A null unit is stored under key 0.
    Dictionary<int, Dictionary<int, ProductRow>> byUnit = units.ToDictionary(unit => unit ?? 0, unit =>
      (unit is { } id ? client.Load(ids, catalog, cancellationToken, id) : products).ToDictionary(it => it.Id));
    // Clears the previous run's plans so a product left out of this run keeps no stale plan.
    _planned.Clear();
    return
    [
      .. products.Select(product =>
      {
        // Units whose loaded rows lack the product are skipped, so that product gets no plan
        // there.
        List<UnitPlan> unitPlans = [.. units.Where(unit => byUnit[unit ?? 0].ContainsKey(product.Id)).Select(unit => PlanUnit(unit, byUnit[unit ?? 0][product.Id]))];
        _planned[product.Id] = unitPlans;
        List<string> errors = [.. unitPlans.Where(it => it.Error is not null).Select(it => Label(catalog, it.OrganizationalUnitId, it.Error))];
        // A product counts as changing only when no unit has an error and at least one unit
        // differs. Per-unit texts are joined with " | ".
        return new BulkPlanItem(product, errors.Count == 0 && unitPlans.Any(it => it.Changes),
          string.Join(" | ", unitPlans.Select(it => Label(catalog, it.OrganizationalUnitId, it.Before))),
          string.Join(" | ", unitPlans.Select(it => Label(catalog, it.OrganizationalUnitId, it.After))),
          errors.Count == 0 ? null : string.Join(" | ", errors));
      })
    ];
  }

  /// <summary>Writes the planned settings in each organizational unit, then makes the product use its purchase quantity settings.</summary>
  protected override string? ApplyOne(ProductBulkClient client, ProductBulkCatalog catalog, ProductRow product)
  {
    List<string> errors = [];
    // A product with no stored plan loops over an empty list.
    foreach (UnitPlan unitPlan in _planned.GetValueOrDefault(product.Id) ?? [])
    {
      // Units with nothing to change are not written. A non-null message returned by the client
      // counts as a failure for that unit.
      if (unitPlan.Changes && client.UpdatePurchaseQuantity(product.Id, unitPlan.Min, unitPlan.Max, unitPlan.Packet, unitPlan.WarnIfPacketNotMet,
            unitPlan.OrganizationalUnitId) is { } message)
      {
        errors.Add(Label(catalog, unitPlan.OrganizationalUnitId, message));
      }
    }
    // Any unit failure returns before the product-level flag is touched.
    if (errors.Count > 0)
    {
      return string.Join(" | ", errors);
    }
    // The flag is only written when the product does not already use its purchase quantity
    // settings; Updates never returns null here.
    return product.UsePurchaseQuantitySettings ? null : client.Update(product.Id, Updates(product, catalog)!);
  }

  protected override List<IModelUpdateContract<ProductUpdateModel>>? Updates(ProductRow product, ProductBulkCatalog catalog) =>
    [new ChangeProductModelUpdate { UsePurchaseQuantitySettings = true.ToOptional() }];

  private UnitPlan PlanUnit(int? organizationalUnitId, ProductRow product)
  {
    ProductPurchaseQuantitySettings? settings = product.PurchaseQuantity;
    // Example: MinQuantity 5, MaxQuantity unset and a stored maximum of 3 give min 5 and max 3,
    // which produces the error "min 5 > maks 3". A maximum of 0 skips that check.
    int min = MinQuantity ?? settings?.MinQuantity ?? 0;
    int max = MaxQuantity ?? settings?.MaxQuantity ?? 0;
    int? packet = DeliveryPacketSize ?? settings?.DeliveryPacketSize;
    string before = settings is null ? "–" : Text(settings.MinQuantity, settings.MaxQuantity, settings.DeliveryPacketSize, null);
    string? error = max > 0 && min > max ? $"min {min} > maks {max}" : null;
    // Also counts as a change when the product does not yet use the settings, so ApplyOne turns
    // the flag on.
    bool changes = error is null && (settings is null || settings.MinQuantity != min || settings.MaxQuantity != max ||
      settings.DeliveryPacketSize != packet || !product.UsePurchaseQuantitySettings);
    // The warning flag is carried over from the existing settings, and is false when the unit has
    // none.
    return new UnitPlan(organizationalUnitId, min, max, packet, settings?.WarnIfDeliveryPacketSizeIsNotMet ?? false, changes, before,
      Text(min, max, packet, null), error);
  }

  /// <summary>
  /// Keyed by product id, filled by Plan and read by ApplyOne.
  /// </summary>
  private readonly Dictionary<int, List<UnitPlan>> _planned = [];

  private sealed record UnitPlan(int? OrganizationalUnitId, int Min, int Max, int? Packet, bool WarnIfPacketNotMet, bool Changes, string Before,
    string After, string? Error);

  private static string Text(int? min, int? max, int? packet, Func<string, string>? text)
  {
    string keep = text?.Invoke("BulkKeepValue") ?? "–";
    return $"min {min?.ToString() ?? keep} · maks {max?.ToString() ?? keep} · pakke {packet?.ToString() ?? (text is null ? "–" : keep)}";
  }
}

/// <summary>Adds, removes or replaces locations on the product's <see cref="ProductRow.LocationList" />, limited to the locations of the chosen organizational units.</summary>
public sealed class LocationChange : PerOrgUnitProductChange
{
  /// <summary>What the chosen locations do to a product's current set of locations.</summary>
  public SearchTagChangeMode Mode { get; set; }

  /// <summary>The chosen locations' ids.</summary>
  public List<int> LocationIds { get; set; } = [];

  public override string Describe(ProductBulkCatalog catalog, Func<string, string> text)
  {
    // Only chosen locations that are selectable in the chosen units are named.
    string found = catalog.LocationText(Chosen(catalog)) + UnitsSuffix(catalog);
    return Mode switch
    {
      SearchTagChangeMode.Add => string.Format(text("BulkChangeLocationAddFormat"), found),
      SearchTagChangeMode.Remove => string.Format(text("BulkChangeLocationRemoveFormat"), found),
      SearchTagChangeMode.Replace => string.Format(text("BulkChangeLocationReplaceFormat"), found),
      _ => throw ExhaustiveMatch.Failed(Mode)
    };
  }

  /// <summary>
  /// Replace with nothing chosen is allowed; it clears the product's locations within the chosen
  /// units.
  /// </summary>
  public override string? Validate(ProductBulkCatalog catalog, Func<string, string> text) =>
    Chosen(catalog).Count == 0 && Mode != SearchTagChangeMode.Replace ? text("BulkChangeLocationNone") : null;

  public override IReadOnlyList<BulkPlanItem> Plan(ProductBulkClient client, ProductBulkCatalog catalog, IReadOnlyList<ProductRow> products,
    Func<string, string> text, CancellationToken cancellationToken) =>
    [
      .. products.Select(product =>
      {
        // Only locations in the chosen units are compared, so a product's locations elsewhere are
        // neither shown nor changed.
        HashSet<int> before = Here(product, catalog).ToHashSet();
        HashSet<int> after = NewLocations(product, catalog).ToHashSet();
        // A set comparison, so order and duplicates do not count as a change.
        return new BulkPlanItem(product, !before.SetEquals(after), catalog.LocationText(before), catalog.LocationText(after), null);
      })
    ];

  protected override List<IModelUpdateContract<ProductUpdateModel>> Updates(ProductRow product, ProductBulkCatalog catalog)
  {
    HashSet<int> here = Here(product, catalog).ToHashSet();
    HashSet<int> next = NewLocations(product, catalog).ToHashSet();
    List<IModelUpdateContract<ProductUpdateModel>> updates = [];
    // Example: current {1, 2} and next {2, 3} give one remove for 1 and one add for 3; removes
    // come first.
    updates.AddRange(here.Except(next).Select(id => (IModelUpdateContract<ProductUpdateModel>)new RemoveProductLocationFromProductModelUpdate { ProductLocationId = id }));
    updates.AddRange(next.Except(here).Select(id => (IModelUpdateContract<ProductUpdateModel>)new AddProductLocationToProductModelUpdate { ProductLocationId = id }));
    return updates;
  }

  /// <summary>A product's locations among those selectable in the chosen units.</summary>
  private IEnumerable<int> Here(ProductRow product, ProductBulkCatalog catalog)
  {
    // The selectable set is rebuilt on every call, from the catalog's locations in the chosen
    // units.
    HashSet<int> selectable = catalog.LocationsIn(OrganizationalUnitIds).Select(it => it.Id).ToHashSet();
    return product.LocationList.Select(it => it.ProductLocationId).Where(selectable.Contains);
  }

  /// <summary>The chosen locations among the selectable ones.</summary>
  private List<int> Chosen(ProductBulkCatalog catalog)
  {
    HashSet<int> selectable = catalog.LocationsIn(OrganizationalUnitIds).Select(it => it.Id).ToHashSet();
    // Ids not selectable in the chosen units are dropped, in the order they were chosen.
    return LocationIds.Where(selectable.Contains).ToList();
  }

  private IEnumerable<int> NewLocations(ProductRow product, ProductBulkCatalog catalog)
  {
    IEnumerable<int> here = Here(product, catalog);
    List<int> chosen = Chosen(catalog);
    // Example: current {1} with chosen {2} gives {1, 2} for Add, {1} for Remove and {2} for
    // Replace.
    return Mode switch
    {
      SearchTagChangeMode.Add => here.Union(chosen),
      SearchTagChangeMode.Remove => here.Except(chosen),
      SearchTagChangeMode.Replace => chosen,
      _ => throw ExhaustiveMatch.Failed(Mode)
    };
  }
}
