// Stand-in for the Qualara server (not in this repo): the look-ups by key that the SyncTool's imports make before they
// create or update, answered from what the Store keeps.
// - actors/actor/getActorsByIdentifiers: for each identifier asked, the kept actor (of the role asked, where it names
//   its roles) whose identifier field ("CustomerIdentifier", "SupplierIdentifier", …: a string field, as a create's
//   SetStringEavValueModelUpdate or an "eavFields" entry keeps it) holds it, as an Actor: its id, that field, its
//   roles, names, addresses, e-mails and phones (as Read gives them); else NotExists. Keyed by the identifier asked.
//   actors/actor/getActors reads a kept actor through Read too.
// - inventory/inventoryBarCode/getInventoryBarCodeOwners: for each code asked, the owner of the kept bar code
//   ("inventory/inventoryBarCode", as ProductBarCode: code, productId, productVariantId, productInstanceId), else the
//   kept product whose identifier, GTIN or bar code it is (a Product owner); else NotExists. Keyed by the code asked.
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public static class Actors
{
    private const int Success = 0, NotExists = 1; // GetResultCode
    private const int ProductOwner = 1, VariantOwner = 2, InstanceOwner = 3; // BarCodeOwnerKind
    private const int SecondaryEmail = 2, InvoiceEmail = 3; // EmailKind

    public static bool Answers(string service, string operation) =>
        (service, operation) is ("actor", "getActorsByIdentifiers") or ("inventoryBarCode", "getInventoryBarCodeOwners");

    public static JsonNode Answer(Store store, string operation, JsonObject sent) => operation switch
    {
        "getActorsByIdentifiers" => Keyed(Texts(sent, "identifiers"), id => ActorOf(store, id, Text(Shapes.Unwrap(Shapes.Get(sent, "roleSystemName"))))),
        _ => Keyed(Texts(sent, "barCodes"), code => OwnerOf(store, code)),
    };

    private static JsonArray Keyed(IEnumerable<string> keys, Func<string, JsonObject?> find) =>
        new(keys.Select(key => find(key) is { } found
            ? (JsonNode)new JsonObject { ["resultCode"] = Success, ["key"] = key, ["value"] = found }
            : new JsonObject { ["resultCode"] = NotExists, ["key"] = key }).ToArray());

    private static JsonObject? ActorOf(Store store, string identifier, string? role)
    {
        foreach (var kept in store.All("actors/actor"))
        {
            var fields = FieldValues(kept).ToList();
            var roles = RolesOf(kept);
            if (!fields.Any(f => f.Field.EndsWith("Identifier", StringComparison.OrdinalIgnoreCase) && string.Equals(f.Value, identifier, StringComparison.OrdinalIgnoreCase))
                || role is not null && roles.Count > 0 && !roles.Contains(role, StringComparer.OrdinalIgnoreCase))
                continue;
            var actor = new JsonObject
            {
                ["id"] = kept["id"]?.DeepClone(),
                ["eavFields"] = new JsonArray(fields.Select(f => (JsonNode)new JsonObject
                {
                    ["eavFieldValue"] = new JsonObject
                    {
                        ["field"] = new JsonObject { ["systemName"] = f.Field, ["type"] = new JsonObject { ["systemName"] = "String", ["kind"] = 1 } },
                        ["stringValue"] = f.Value,
                    },
                }).ToArray()),
                ["roles"] = new JsonArray(roles.Select(name => (JsonNode)new JsonObject
                {
                    ["role"] = new JsonObject { ["id"] = store.All("actors/role").FirstOrDefault(r => Text(r["systemName"]) == name)?["id"]?.DeepClone(), ["systemName"] = name },
                }).ToArray()),
            };
            var read = Read(kept);
            foreach (var name in new[] { "personFieldset", "organizationFieldset", "actorText", "addresses", "emails", "phones" })
                actor[name] = read[name]?.DeepClone() ?? (name.EndsWith('s') ? new JsonArray() : null);
            return actor;
        }
        return null;
    }

    /// <summary>A kept actor as the Actor holds it: the person's and the organization's fields that its creating and
    /// updating changes left flat as its fieldsets (its text the organization's name, else the person's), the phones and e-mails that they
    /// added or changed (an entry's "phoneNumber", "address") as its phones' "phone" and its e-mails' "email".</summary>
    public static JsonObject Read(JsonObject kept)
    {
        var actor = (JsonObject)kept.DeepClone();
        foreach (var (name, fields) in new[] { ("personFieldset", new[] { "firstName", "lastName", "ssn" }), ("organizationFieldset", ["organizationName", "organizationalIdentifier"]) })
            if (Pick(kept, fields) is { } flat)
                foreach (var (field, value) in flat.ToList())
                    (actor[name] ??= new JsonObject())![field] = value?.DeepClone();
        actor["actorText"] = Text(actor["organizationFieldset"]?["organizationName"]) is { Length: > 0 } organization ? organization
            : string.Join(" ", new[] { "firstName", "lastName" }.Select(n => Text(actor["personFieldset"]?[n])).Where(n => n is { Length: > 0 }));
        // The roles it was created with ("roleNames": a customer made at the register) are its roles.
        if (actor["roles"] is null && RolesOf(kept) is { Count: > 0 } roles)
            actor["roles"] = new JsonArray(roles.Select(name => (JsonNode)new JsonObject { ["role"] = new JsonObject { ["systemName"] = name } }).ToArray());
        foreach (var phone in (actor["phones"] as JsonArray ?? []).OfType<JsonObject>().Where(p => p.ContainsKey("phoneNumber")))
            (phone["phone"], phone["kind"]) = (new JsonObject { ["number"] = Shapes.Unwrap(phone["phoneNumber"])?.DeepClone() }, Shapes.Unwrap(phone["phoneKind"] ?? phone["kind"])?.DeepClone());
        foreach (var email in (actor["emails"] as JsonArray ?? []).OfType<JsonObject>().Where(e => e.ContainsKey("address")))
            (email["email"], email["kind"]) = (new JsonObject { ["address"] = Shapes.Unwrap(email["address"])?.DeepClone() },
                Shapes.Flag(email["isInvoice"]) ? InvoiceEmail : email["kind"]?.DeepClone() ?? SecondaryEmail);
        return actor;
    }

    /// <summary>The string fields an actor holds: (system name, value) of each SetStringEavValueModelUpdate-like
    /// object ("fieldSystemName", "value") and each field value ("field": {"systemName"}, "stringValue") in it.</summary>
    private static IEnumerable<(string Field, string Value)> FieldValues(JsonNode? node)
    {
        if (node is JsonArray array)
        {
            foreach (var pair in array.SelectMany(FieldValues)) yield return pair;
            yield break;
        }
        if (node is not JsonObject o) yield break;
        if (Text(o["fieldSystemName"]) is { } name && Text(Shapes.Unwrap(o["value"])) is { } value) yield return (name, value);
        if (Text(Prop(o["field"], "systemName")) is { } field && Text(o["stringValue"]) is { } text) yield return (field, text);
        foreach (var (_, child) in o)
            if (child is JsonObject or JsonArray)
                foreach (var pair in FieldValues(child)) yield return pair;
    }

    /// <summary>The system names of an actor's roles: those it was created with ("roleNames") or those it keeps ("roles").</summary>
    private static List<string> RolesOf(JsonObject kept) =>
        (Shapes.Unwrap(kept["roleNames"]) as JsonArray ?? []).Select(Text)
            .Concat((kept["roles"] as JsonArray ?? []).Select(r => Text(Prop(Prop(r, "role"), "systemName")) ?? Text(Prop(r, "systemName"))))
            .OfType<string>().Distinct().ToList();

    private static JsonObject? OwnerOf(Store store, string code)
    {
        if (store.All("inventory/inventoryBarCode").FirstOrDefault(b => string.Equals(Text(b["code"]), code, StringComparison.OrdinalIgnoreCase)) is { } barCode)
            return Shapes.Unwrap(barCode["productInstanceId"]) is JsonValue instance ? new JsonObject { ["entityId"] = instance.DeepClone(), ["ownerKind"] = InstanceOwner }
                : Shapes.Unwrap(barCode["productVariantId"]) is JsonValue variant ? new JsonObject { ["entityId"] = variant.DeepClone(), ["ownerKind"] = VariantOwner }
                : new JsonObject { ["entityId"] = Shapes.Unwrap(barCode["productId"])?.DeepClone(), ["ownerKind"] = ProductOwner };
        foreach (var kept in store.All("inventory/product"))
        {
            // A product page entry keeps the product under "product"; a created product keeps its fields itself.
            var product = kept["product"] as JsonObject ?? kept;
            var codes = new[] { Text(product["identifier"]), Text(product["globalTradeItemNumber"]) }
                .Concat((product["barCodes"] as JsonArray ?? []).Select(b => Text(Prop(b, "code"))));
            if (codes.Contains(code, StringComparer.OrdinalIgnoreCase))
                return new JsonObject { ["entityId"] = product["id"]?.DeepClone() ?? kept["id"]?.DeepClone(), ["ownerKind"] = ProductOwner };
        }
        return null;
    }

    private static JsonObject? Pick(JsonObject kept, params string[] names)
    {
        var picked = new JsonObject();
        foreach (var name in names)
            if (Shapes.Unwrap(kept[name]) is JsonValue value)
                picked[name] = value.DeepClone();
        return picked.Count == 0 ? null : picked;
    }

    private static IEnumerable<string> Texts(JsonObject sent, string name) =>
        (Shapes.Unwrap(Shapes.Get(sent, name)) as JsonArray ?? []).Select(Text).OfType<string>();

    private static JsonNode? Prop(JsonNode? node, string name) => (node as JsonObject)?[name];

    private static string? Text(JsonNode? node) => node is JsonValue v && v.TryGetValue<string>(out var s) ? s : null;
}
