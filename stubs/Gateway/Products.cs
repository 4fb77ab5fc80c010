// Stand-in for the Qualara server (not in this repo): a product's prices, cost prices and availability, which the product
// card and the SyncTool's products import read and write, answered from the kept product ("inventory/product") that the
// request names ("productId", "productIds"):
// - inventory/salesPrice/getProductSalesPricesModel: a price row for each kept sales price type
//   ("inventory/salesPriceType") with the amount that the product keeps for it ("salesPrices": salesPriceTypeId and
//   salesPrice.amount, as a product page entry holds them), the product's current type ("currentSalesPrice.preferences")
//   else the first current, at the unit asked;
// - inventory/salesPrice/setProductSalesPrices and a product's ChangeProductSalesPricesUpdate: keep each amount sent as
//   the product's price of that type, and its current type's amount as its current sales price;
// - inventory/inventoryItem/getInventoryItemStockPrices: the stock item's product's kept cost price ("costPrice") and
//   current sales price (Price), which a stock transfer entry is priced by;
// - inventory/product/updateProductsOverridableProperties (the SyncTool's new cost prices): keeps what is sent
//   (costPrice, defaultCostPrice) as each product's overridable properties at the unit sent, in its record of that unit
//   ("organizationalUnitProperties": organizationalUnitId, overridableProperties);
// - a product page entry (Read) holds one record of "organizationalUnitProperties" per unit asked
//   ("organizationalUnitPropertiesRequest.organizationalUnitIds"): the one it keeps, else one of that unit alone; the
//   with its availability there (Stock: "availability.availableCount", as the sync server's catalog reads it); the
//   "overridableProperties" it keeps at the unit it is read at ("organizationalUnitId"), where it keeps them; and
//   its "modificationInfo" of the time it was last changed here ("updatedInfo"), else the one it keeps; it and a product
//   info (getProductInfo, …) hold its current price as "salesPrice".
// - inventory/inventoryBarCode/getInventoryBarCodeData (the phone's look-up without a catalog): the product (and variant)
//   that holds the bar code, with its stock at the unit sent; none for an unknown code.
// A product added to a sales order costs its current price (Price).
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public static class Products
{
    public static bool Answers(string service, string operation) =>
        (service, operation) is ("salesPrice", "getProductSalesPricesModel" or "setProductSalesPrices")
        or ("inventoryItem", "getInventoryItemStockPrices") or ("product", "updateProductsOverridableProperties") or ("inventoryBarCode", "getInventoryBarCodeData");

    public static JsonNode? Answer(Store store, Shapes shapes, string service, string operation, JsonObject sent)
    {
        var unitSent = Shapes.Unwrap(Shapes.Get(sent, "organizationalUnitId"));
        // Each product named keeps what was sent as its overridable properties at the unit sent (in its record of that unit).
        if (operation == "updateProductsOverridableProperties")
        {
            foreach (var kept in (Shapes.Get(sent, "productIds") as JsonArray ?? []).Select(p => store.Referenced("product", Shapes.Number(p) ?? 0)).OfType<JsonObject>())
            {
                var units = kept["organizationalUnitProperties"] as JsonArray ?? (JsonArray)(kept["organizationalUnitProperties"] = new JsonArray());
                if (units.OfType<JsonObject>().FirstOrDefault(r => Shapes.Number(r["organizationalUnitId"]) == Shapes.Number(unitSent)) is not { } record)
                    units.Add(record = new JsonObject { ["organizationalUnitId"] = unitSent?.DeepClone() });
                store.Merge(record["overridableProperties"] as JsonObject ?? (JsonObject)(record["overridableProperties"] = new JsonObject()), GatewayApp.Without(sent, "productIds"));
                Store.Stamp(kept, false);
            }
            return null;
        }
        // A bar code's data is the kept product holding it (or a variant of it: that variant), with its number, current price and
        // stock at the unit sent; none for a code that none holds.
        if (operation == "getInventoryBarCodeData")
        {
            var code = (string?)Shapes.Unwrap(Shapes.Get(sent, "barCode"));
            bool Holds(JsonNode? item) => (item?["barCodes"] as JsonArray ?? []).Any(b => (string?)b?["code"] == code);
            if (store.All("inventory/product").FirstOrDefault(p => Holds(p) || (p["variants"] as JsonArray ?? []).Any(Holds)) is not { } holder) return shapes.Answer(shapes.Of(service, operation), null, null);
            var info = Read(store, holder, sent);
            (info["productIdentifier"], info["stockAvailableCount"]) = (holder["identifier"]?.DeepClone(), Stock.Count(store, Store.IdOf(holder) ?? 0, Shapes.Number(unitSent) ?? 0));
            return shapes.Answer(shapes.Of(service, operation), new JsonObject { ["barCode"] = code, ["product"] = info, ["variant"] = (holder["variants"] as JsonArray ?? []).FirstOrDefault(Holds)?.DeepClone() }, null);
        }
        var id = Shapes.Number(Shapes.Get(sent, "productId") ?? (Shapes.Unwrap(Shapes.Get(sent, "stockItem")) as JsonObject)?["productId"]);
        var product = id is { } named ? store.Referenced("product", named) : null;
        if (operation == "setProductSalesPrices")
        {
            if (product is null) throw new RefusedException(5, $"inventory/product keeps no {id}"); // ErrorCode.NotExists
            Keep(store, product, sent);
            Store.Stamp(product, false);
            return null;
        }
        var model = product is null ? null : operation == "getProductSalesPricesModel"
            ? new JsonObject
            {
                ["ordinalSalesPriceModels"] = new JsonArray(store.All("inventory/salesPriceType").Select(type => (JsonNode)new JsonObject
                    { ["salesPriceType"] = type.DeepClone(), ["amount"] = Amount(product, Shapes.Number(type["id"]))?.DeepClone() }).ToArray()),
                ["preferencesModel"] = new JsonObject { ["currentSalesPriceTypeId"] = CurrentType(store, product) },
                ["priceOuId"] = Shapes.Unwrap(Shapes.Get(sent, "organizationalUnitId"))?.DeepClone(),
            }
            : new JsonObject { ["costPrice"] = product["costPrice"]?.DeepClone(), ["salesPrice"] = Price(store, product)?.DeepClone(), ["stockItem"] = Shapes.Get(sent, "stockItem")?.DeepClone() };
        return shapes.Answer(shapes.Of(service, operation), model, null);
    }

    /// <summary>The product as a page entry or info: a record per unit asked (with its stock there), its overridable properties those it keeps at the
    /// unit it is read at ("organizationalUnitId"), its last change as its modification info, its current price as its sales price.</summary>
    public static JsonObject Read(Store store, JsonObject product, JsonObject sent)
    {
        var entry = (JsonObject)product.DeepClone();
        if (Price(store, product) is { } price) entry["salesPrice"] = price.DeepClone();
        if ((entry["organizationalUnitProperties"] as JsonArray ?? []).OfType<JsonObject>().FirstOrDefault(r => r["overridableProperties"] is not null
                && Shapes.Number(r["organizationalUnitId"]) == Shapes.Number(Shapes.Get(sent, "organizationalUnitId"))) is { } atUnit)
            entry["overridableProperties"] = atUnit["overridableProperties"]!.DeepClone();
        if (Shapes.Unwrap(Shapes.Get(sent, "organizationalUnitPropertiesRequest")) is JsonObject asked && Shapes.Unwrap(asked["organizationalUnitIds"]) is JsonArray units)
        {
            var kept = (entry["organizationalUnitProperties"] as JsonArray ?? []).OfType<JsonObject>().ToList();
            entry["organizationalUnitProperties"] = new JsonArray(units.Select(unit =>
            {
                var record = kept.FirstOrDefault(r => Shapes.Number(r["organizationalUnitId"]) == Shapes.Number(unit))?.DeepClone() as JsonObject ?? new JsonObject { ["organizationalUnitId"] = unit?.DeepClone() };
                // (an availability the data keeps at the unit is its stock there before the entries kept)
                record["availability"] = new JsonObject { ["availableCount"] = Amounts.Number(record["availability"]?["availableCount"]) + Stock.Count(store, Store.IdOf(product) ?? 0, Shapes.Number(unit) ?? 0),
                    ["resultCode"] = 1 }; // Success
                return (JsonNode)record;
            }).ToArray());
        }
        // A composed part names its product by id (as an AddComposedProductItemModelUpdate sent it): it reads as that product.
        foreach (var part in (entry["composedProductItems"] as JsonArray ?? []).OfType<JsonObject>())
            if (part["product"] is null && store.Referenced("product", Shapes.Number(part["productId"]) ?? 0) is { } component)
                part["product"] = new JsonObject { ["id"] = Store.IdOf(component), ["identifier"] = component["identifier"]?.DeepClone(), ["displayName"] = component["displayName"]?.DeepClone() };
        if (entry["updatedInfo"]?["modifiedAt"] is { } changed)
            entry["modificationInfo"] = new JsonObject { ["entityModifiedAt"] = changed.DeepClone(), ["latestModifiedAt"] = changed.DeepClone() };
        return entry;
    }

    /// <summary>Keeps each amount of <paramref name="sent"/>'s "setSalesPriceModels" as the product's price of that type, and
    /// the amount of its current type (the one sent, else the one it had) as its current sales price.</summary>
    public static void Keep(Store store, JsonObject product, JsonObject sent)
    {
        foreach (var price in (Shapes.Unwrap(Shapes.Get(sent, "setSalesPriceModels")) as JsonArray ?? []).OfType<JsonObject>())
        {
            var prices = product["salesPrices"] as JsonArray ?? (JsonArray)(product["salesPrices"] = new JsonArray());
            prices.Remove(prices.OfType<JsonObject>().FirstOrDefault(p => Shapes.Number(p["salesPriceTypeId"]) == Shapes.Number(price["salesPriceTypeId"])));
            prices.Add(new JsonObject { ["salesPriceTypeId"] = price["salesPriceTypeId"]?.DeepClone(), ["salesPrice"] = new JsonObject
                { ["salesPriceTypeId"] = price["salesPriceTypeId"]?.DeepClone(), ["amount"] = Shapes.Unwrap(price["amount"])?.DeepClone() } });
        }
        var type = Shapes.Number(Shapes.Get(sent, "currentSalesPriceTypeId")) ?? CurrentType(store, product);
        product["currentSalesPrice"] = new JsonObject { ["code"] = 1, ["isSuccess"] = true, ["salesPrice"] = Amount(product, type)?.DeepClone(), // Success
            ["preferences"] = new JsonObject { ["currentSalesPriceTypeId"] = type, ["currentOrdinalSalesPriceTypeId"] = type } };
    }

    /// <summary>A product's supplier lines changed with it ("productSuppliersChangeSet"), kept as the product supplier
    /// service's ("inventory/productSupplier", which getProductSuppliers lists by "productId"): each create model a line of
    /// the product (its supplier, identifier, cost price, main when marked so), each change model the fields it sends of
    /// the line it names ("productSupplierId"), "idsToDelete" removed.</summary>
    public static void Suppliers(Store store, JsonObject product, JsonObject changeSet)
    {
        const string key = "inventory/productSupplier";
        foreach (var create in (Shapes.Unwrap(changeSet["createModels"]) as JsonArray ?? []).OfType<JsonObject>())
            store.Keep(key, new JsonObject { ["productId"] = Store.IdOf(product), ["supplierActorId"] = Shapes.Unwrap(create["supplierActorId"])?.DeepClone(),
                ["supplierIdentifier"] = Shapes.Unwrap(create["supplierIdentifier"])?.DeepClone(), ["costPrice"] = Shapes.Unwrap(create["costPrice"])?.DeepClone(),
                ["isMain"] = Shapes.Unwrap(create["markAsMain"])?.DeepClone() ?? false });
        foreach (var change in (Shapes.Unwrap(changeSet["changeModels"]) as JsonArray ?? []).OfType<JsonObject>())
            if (store.Find(key, Shapes.Number(change["productSupplierId"]) ?? 0) is { } line)
                foreach (var (name, value) in change.Where(p => p.Key != "productSupplierId" && Shapes.Unwrap(p.Value) is not null))
                    line[name] = Shapes.Unwrap(value)!.DeepClone();
        var deleted = (Shapes.Unwrap(changeSet["idsToDelete"]) as JsonArray ?? []).Select(Shapes.Number).ToHashSet();
        store.Remove(key, store.All(key).Where(line => deleted.Contains(Store.IdOf(line))));
    }

    /// <summary>The product's amount of its current sales price type, if it keeps one.</summary>
    public static JsonNode? Price(Store store, JsonObject product) => Amount(product, CurrentType(store, product));

    private static int? CurrentType(Store store, JsonObject product) =>
        Shapes.Number(product["currentSalesPrice"]?["preferences"]?["currentSalesPriceTypeId"]) ?? store.All("inventory/salesPriceType").Select(t => Shapes.Number(t["id"])).FirstOrDefault();

    private static JsonNode? Amount(JsonObject product, int? type) =>
        (product["salesPrices"] as JsonArray ?? []).OfType<JsonObject>().FirstOrDefault(p => Shapes.Number(p["salesPriceTypeId"]) == type)?["salesPrice"]?["amount"];

}
