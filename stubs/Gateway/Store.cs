// Stand-in for the Qualara server (not in this repo): keeps what the service clients send, per module and service
// ("module/service"), in memory, with the files they upload.
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Qualara.Stubs.Gateway;

public sealed class Store
{
    private readonly Dictionary<string, List<JsonObject>> _kept = new(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, int> _lastIds = new(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<(string Key, int Id), KeptFile> _files = new();

    public record KeptFile(byte[] Content, string Name, string MediaType);

    /// <summary>The signed-in user of the request being answered (Accounts), else null.</summary>
    public int? SignedIn { get; set; }

    public List<JsonObject> All(string key) => _kept.TryGetValue(key, out var list) ? list : _kept[key] = [];

    /// <summary>Keeps the values of <paramref name="sent"/> (and of its model updates) under <paramref name="id"/>,
    /// else a new id.</summary>
    public JsonObject Keep(string key, JsonObject sent, int? id = null, string? items = null)
    {
        var entity = new JsonObject { ["id"] = id ?? NextId(key) };
        _lastIds[key] = Math.Max(IdOf(entity)!.Value, _lastIds.GetValueOrDefault(key));
        Merge(entity, sent, items);
        // A new entity is numbered by its id, in the series that its kind's numbers hold ("KF-1": "KF-2").
        entity["identifier"] ??= (All(key).Select(e => Regex.Match(e["identifier"]?.ToString() ?? "", @"^(\D+)\d+$").Groups[1].Value).Distinct().ToList() is [{ Length: > 0 } series] ? series : "") + IdOf(entity);
        // A kept line without an id gets one, so that an update can name it (a phone of an actor handed on).
        foreach (var line in entity.Select(p => p.Value).OfType<JsonArray>().SelectMany(a => a.OfType<JsonObject>()).Where(l => IdOf(l) is null))
            line["id"] = NextId("line");
        // A posting draft's line (made, reversed, run or imported) can be changed and deleted until booked, when it leaves the draft,
        // names the appendix of its number and reads as the entry type of its kind (Ledger.NameLine).
        if (key == "accounting/draftEntry")
        {
            (entity["canBeEdited"], entity["canBeDeleted"]) = (true, true);
            Ledger.NameLine(this, entity);
        }
        All(key).Add(entity);
        return entity;
    }

    private int NextId(string key) => _lastIds[key] = _lastIds.GetValueOrDefault(key) + 1;

    /// <summary>The list of per-unit records (an organizational unit and its "item") of the entity that a model update of
    /// the kind given changes ("overridableProperties" for a ChangeProductCategoryAccountsUpdate), else null.</summary>
    public Func<string, string?> UnitsOf { get; set; } = _ => null;

    /// <summary>Whether the read model of a service has a field of the name ("collectAtOrganizationalUnitId" of a sales
    /// order).</summary>
    public Func<string, string, bool> Reads { get; set; } = (_, _) => false;

    /// <summary>Takes the values of <paramref name="sent"/> into <paramref name="entity"/>; a model update that names a
    /// line ("itemId", "actorPhoneId" of a …PhoneModelUpdate; a "Change<Part>…Update" its type: the address of its
    /// "addressTypeId") changes that line of the entity's lists (a "Remove…" one
    /// removes it), "idsToDelete" removes lines, a "Create…Item"/"Add…Item" update adds a line to <paramref name="items"/>,
    /// another "Add<Part>…Update" an entry to the list of its part ("phones"), an update for one organizational unit
    /// changes that unit's record of the entity's per-unit list, a "Set…<Part>[Data]ModelUpdate" keeps its actor as the part,
    /// a ChangeSalesOrderTaskModelUpdate changes the order's "salesOrderTask", a ChangePreferredCommunicationUpdate an actor's
    /// (first) "communicationPreferences".</summary>
    public void Merge(JsonObject entity, JsonObject sent, string? items = null)
    {
        foreach (var (name, value) in sent)
        {
            if (name is "id" or "entityId" or "modelType") continue;
            if (name == "productSuppliersChangeSet")
            {
                Products.Suppliers(this, entity, Shapes.Unwrap(value) as JsonObject ?? []);
                continue;
            }
            // A line's serial numbers (a purchase invoice's, a receipt's): an Add… update keeps one on its "instanceDrafts", a Remove… takes off that of its "instanceDraftId".
            if (name == "instanceDraftUpdates")
            {
                foreach (var update in (Shapes.Unwrap(value) as JsonArray ?? []).OfType<JsonObject>())
                    if (((string?)update["modelType"])?.StartsWith("Remove") != true) AddLine(entity, "instanceDrafts", update);
                    else if (entity["instanceDrafts"] is JsonArray drafts) drafts.Remove(drafts.FirstOrDefault(d => IdOf((JsonObject)d!) == Shapes.Number(update["instanceDraftId"])));
                continue;
            }
            if (name == "modelUpdates" && value is JsonArray updates)
                foreach (var update in updates.OfType<JsonObject>())
                {
                    var kind = (string?)update["modelType"] ?? "";
                    var part = Regex.Match(kind, @"^[A-Z][a-z]+(\w+?)(Model)?Update$").Groups[1].Value;
                    var lines = entity.Select(p => p.Value).OfType<JsonArray>().SelectMany(a => a.OfType<JsonObject>()).ToList();
                    // (a media item is no line: an image's "mediaItemId"; a part's id may be its last words: a ProductBarCode's "barCodeId")
                    if ((update.FirstOrDefault(p => p.Key.EndsWith("temId") && p.Key != "mediaItemId"
                            || part.Length > 0 && (p.Key.EndsWith(part + "Id", StringComparison.OrdinalIgnoreCase) || Shapes.Boundary(part + "Id", p.Key))).Value is JsonValue line
                            ? lines.FirstOrDefault(l => IdOf(l) == (int)line)
                            : kind.StartsWith("Change") && Shapes.Get(update, part + "TypeId") is JsonValue type ? lines.FirstOrDefault(l => Shapes.Get(l, part + "TypeId")?.ToJsonString() == type.ToJsonString()) : null) is { } target)
                        if (kind.StartsWith("Remove")) (target.Parent as JsonArray)?.Remove(target);
                        else
                        {
                            // A line made primary (a product's picture) is the only primary one of its list.
                            if (Shapes.Flag(update["isPrimary"]))
                                foreach (var other in (target.Parent as JsonArray ?? []).OfType<JsonObject>()) other["isPrimary"] = false;
                            Merge(target, update);
                        }
                    else if (Shapes.Unwrap(update["idsToDelete"]) is JsonArray gone)
                        foreach (var array in entity.Select(p => p.Value).OfType<JsonArray>())
                            foreach (var old in array.OfType<JsonObject>().Where(l => gone.Any(g => (int?)g == IdOf(l))).ToList()) array.Remove(old);
                    else if (items is not null && (kind.StartsWith("Create") || kind.StartsWith("Add")) && kind.Contains("Item"))
                        AddLine(entity, items, update);
                    else if (kind.StartsWith("Add") && part.Length > 0)
                    {
                        // (the entity's list whose name ends its part's: a product's "barCodes" for its ProductBarCodes)
                        var plural = Shapes.Camel(part) + (part.EndsWith('s') ? "es" : "s");
                        // (a bar code added by hand is the user's own: kind UserDefined)
                        if (part == "ProductBarCode") update["kind"] ??= 2;
                        AddLine(entity, entity.Where(p => p.Value is JsonArray).Select(p => p.Key).FirstOrDefault(list => Shapes.Boundary(plural, list)) ?? plural, update);
                    }
                    else if (UnitsOf(kind) is { } units && Shapes.Unwrap(update["organizationalUnitId"]) is JsonValue unit)
                    {
                        if (entity[units] is not JsonArray records) entity[units] = records = [];
                        if (records.OfType<JsonObject>().FirstOrDefault(r => r["organizationalUnitId"]?.ToJsonString() == unit.ToJsonString()) is not { } record)
                            records.Add(record = new JsonObject { ["id"] = NextId("line"), ["organizationalUnitId"] = unit.DeepClone() });
                        if (record["item"] is not JsonObject item) record["item"] = item = [];
                        Merge(item, update);
                    }
                    else if (kind == "ChangeProductSalesPricesUpdate" && update["changeSet"] is JsonObject prices)
                        Products.Keep(this, entity, prices);
                    // A fixed price on the lines it names (by "uuid") puts them in a new fixed-price group (amounts unchanged).
                    else if (Shapes.Get(update, "itemUniqueIds") is JsonArray uniqueIds)
                    {
                        var group = new JsonObject { ["number"] = lines.Select(l => Shapes.Number(l["fixedPriceGroup"]?["number"]) ?? 0).DefaultIfEmpty().Max() + 1,
                            ["asOneLine"] = update["asOneLine"]?.DeepClone(), ["groupLineText"] = Shapes.Unwrap(update["groupLineText"])?.DeepClone() };
                        foreach (var named in lines.Where(l => uniqueIds.Any(u => u?.ToJsonString() == l["uuid"]?.ToJsonString())))
                            named["fixedPriceGroup"] = group.DeepClone();
                    }
                    else if (kind == "ChangeSalesOrderTaskModelUpdate")
                        Merge(entity["salesOrderTask"] as JsonObject ?? (JsonObject)(entity["salesOrderTask"] = new JsonObject()), update);
                    else if (kind == "ChangePreferredCommunicationUpdate")
                        Merge((entity["communicationPreferences"] as JsonArray)?.FirstOrDefault() as JsonObject ?? (JsonObject)(entity["communicationPreferences"] = new JsonArray(new JsonObject()))[0]!, update);
                    else
                    {
                        Merge(entity, update);
                        // "Set…<Part>[Data]ModelUpdate" sets the part: its "actor" (or "<part>Descriptor") is the "supplier" of a
                        // …SupplierModelUpdate, the "customer" of a …CustomerDataModelUpdate.
                        if (kind.StartsWith("Set") && Regex.Match(kind, "([A-Z][a-z]+)(Data)?(Model)?Update$").Groups[1].Value is { Length: > 0 } set && Shapes.Get(update, set) is null
                            && Shapes.Unwrap(Shapes.Get(update, "actor") ?? Shapes.Get(update, set + "Descriptor")) is JsonObject whole)
                            entity[Shapes.Camel(set)] = whole.DeepClone();
                        // A …CustomerDataModelUpdate's phone is the entity's "phoneNumber" (an order's, a quote's).
                        if (kind.EndsWith("CustomerDataModelUpdate") && update["phone"] is JsonObject phone) entity["phoneNumber"] = Shapes.Unwrap(phone)?.DeepClone();
                    }
                }
            else
                entity[name] = Shapes.Unwrap(value)?.DeepClone();
        }
    }

    /// <summary>Adds a line made of <paramref name="sent"/> (a new id) to the entity's list <paramref name="items"/>.</summary>
    public void AddLine(JsonObject entity, string items, JsonObject sent)
    {
        var line = new JsonObject { ["id"] = NextId("line"), ["uuid"] = Guid.NewGuid().ToString() };
        Merge(line, sent);
        if (entity[items] is not JsonArray list) entity[items] = list = [];
        list.Add(line);
    }

    public JsonObject? Find(string key, int id) => All(key).FirstOrDefault(e => IdOf(e) == id);

    /// <summary>The entity <paramref name="id"/> of a service named <paramref name="type"/> ("ProductCategory"), any module.</summary>
    public JsonObject? Referenced(string type, int id) =>
        _kept.Keys.Where(k => k.EndsWith("/" + type, StringComparison.OrdinalIgnoreCase)).Select(k => Find(k, id)).FirstOrDefault(e => e is not null);

    /// <summary>The id a request names: "id", "entityId", else one whose name ends the id of the service's entity
    /// ("&lt;service&gt;Id", "integrationId" of the worldlineIntegration service) or of the one that the request's type
    /// names in it, by the word after the service's name ("entryId" of a DeleteStockTransferEntryCommand, of the
    /// stockTransfer service).</summary>
    public static int? RequestedId(JsonObject sent, string service)
    {
        string[] ids = [service + "Id", service + Regex.Match((string?)sent["modelType"] ?? "", $"(?i:{service})([A-Z][a-z]+)").Groups[1].Value + "Id"];
        return new[] { "id", "entityId" }.Concat(sent.Select(p => p.Key).Where(name => ids.Any(id => Ends(id, name))))
            .Select(name => Shapes.Unwrap(Shapes.Get(sent, name)))
            .Select(value => value is JsonValue v && v.TryGetValue<int>(out var id) ? id : (int?)null)
            .FirstOrDefault(id => id is not null);
    }

    /// <summary>A bare range ({"from":…,"to":…}: a Range sent as such, the sales orders' "total").</summary>
    private static bool Bare(JsonObject filter) => filter.Count > 0 && filter.All(p => p.Key is "from" or "to");

    /// <summary>True when <paramref name="end"/> is <paramref name="name"/> or its last words ("integrationId" of
    /// "worldlineIntegrationId").</summary>
    private static bool Ends(string name, string end) => name.Equals(end, StringComparison.OrdinalIgnoreCase) || Shapes.Boundary(name, end);

    public static int? IdOf(JsonObject entity) => entity["id"] is JsonValue v && v.TryGetValue<int>(out var id) ? id : null;

    /// <summary>
    /// What a list request finds: the kept entities that hold, under the name of each value the request sends (or its
    /// singular or plural, at any depth, or a shorter form of it: see <see cref="Named"/>), one of the values sent (an
    /// "exclude…" filter: none of them); an entity without that field is matched on its identifier ("barCodes" finds a
    /// product by its number, as it does a product with bar codes of its own), but not by an id filter ("…Id", "…Ids").
    /// A "searchPattern" is looked for in every text, another text filter in its field (see below). What no kept entity holds (paging, options) and the request's own
    /// "modelType" do not filter, nor does the unit an info is read at ("organizationUnitId"); but an id that none holds
    /// finds nothing (no order to collect here), an "exclude…" one everything. A "&lt;x&gt;After" time keeps what was
    /// &lt;x&gt; after it: an entity holding a later "…&lt;x&gt;At" time, at any depth ("modifiedAfter" a product's
    /// "updatedInfo" or data's "latestModifiedAt").
    /// </summary>
    public List<JsonObject> Filter(string key, JsonObject sent)
    {
        var found = All(key).ToList();
        var service = key[(key.LastIndexOf('/') + 1)..];
        // A nested filter object ("relatedEntitiesFilter", a count's "filter"), not a range filter, filters by its own fields.
        foreach (var (name, raw) in sent.SelectMany(p => p.Key.EndsWith("filter", StringComparison.OrdinalIgnoreCase) && Shapes.Unwrap(p.Value) is JsonObject nested
                     && nested["filterKind"] is null && !Bare(nested) ? nested.ToList() : [p]))
        {
            var wanted = Shapes.Unwrap(raw) switch
            {
                JsonArray values => values.OfType<JsonValue>().Select(Text).ToHashSet(StringComparer.OrdinalIgnoreCase),
                JsonValue value => new HashSet<string>([Text(value)], StringComparer.OrdinalIgnoreCase),
                _ => null,
            };
            var own = !Reads(service, name);
            // A range filter ({"filterKind":1,"range":{"from":…,"to":…}}, or the bare range; an end left null open) keeps what holds a
            // value from "from" to "to" (each inclusive) under its name ("completedAt" a sale's time) or, without "Filter", its
            // "…Amount" ("total" a "totalAmount", "remainingFilter" a "remainingAmount"), where any kept entity holds one.
            if (Shapes.Unwrap(raw) is JsonObject filter && (Shapes.Number(filter["filterKind"]) == 1 ? Shapes.Unwrap(filter["range"]) : Bare(filter) ? filter : null) is JsonObject range
                && new[] { name, Regex.Replace(name, "Filter$", "") + "Amount" }.FirstOrDefault(held => found.Any(e => Named(e, held, service, own) is not null)) is { } held)
                found = found.Where(e => Named(e, held, service, own) is { } field && (range["from"] is not { } from || Compare(field, from) >= 0)
                    && (range["to"] is not { } to || Compare(field, to) <= 0)).ToList();
            // A list of descriptors ("owners": a note's owner id and type) keeps what holds, under its singular ("owner"), one
            // whose fields all match one of them.
            if (Shapes.Unwrap(raw) is JsonArray { Count: > 0 } descriptors && descriptors.All(d => d is JsonObject) && name.EndsWith('s'))
            {
                found = found.Where(e => Shapes.Unwrap(e[name[..^1]]) is JsonObject part && descriptors.OfType<JsonObject>()
                    .Any(d => d.All(p => Shapes.Unwrap(p.Value)?.ToJsonString() == Shapes.Unwrap(part[p.Key])?.ToJsonString()))).ToList();
                continue;
            }
            if (wanted is not { Count: > 0 }) continue;
            // "idsToExclude" leaves out the entities of those ids (a duplicate check the entity checked).
            if (name == "idsToExclude")
            {
                found = found.Where(e => !wanted.Contains(IdOf(e).ToString()!)).ToList();
                continue;
            }
            if (name == "searchPattern")
            {
                found = found.Where(e => Values(e).Any(v => wanted.Any(w => v.Contains(w, StringComparison.OrdinalIgnoreCase)))).ToList();
                continue;
            }
            // A text filter ("…Pattern": an SMS's "smsTextPattern", "phoneNumberPattern"; "…Text": a claim's "reasonText") keeps
            // what holds the text in a field whose name ends with the filter's last word ("text", "fullPhoneNumber", "reasonText"),
            // a phone number's by its digits ("8394" in "+45 61 72 83 94").
            if (Regex.Match(name, "([A-Z][a-z]+)Pattern$|([A-Z][a-z]+|^[a-z]+)Text$") is { Success: true } text && wanted.Count == 1)
            {
                var end = text.Groups[1].Success ? text.Groups[1].Value : "Text";
                Func<string, string> plain = name.StartsWith("phone") ? v => string.Concat(v.Where(char.IsDigit)) : v => v;
                found = found.Where(e => e.Where(p => p.Key.EndsWith(end, StringComparison.OrdinalIgnoreCase)).SelectMany(p => Values(p.Value))
                    .Any(v => plain(v).Contains(plain(wanted.First()), StringComparison.OrdinalIgnoreCase))).ToList();
                continue;
            }
            // A yes/no filter ("isArchivedOptions": BoolFilterOptions, 1 yes, 2 no, 3 both, 0 either) keeps what holds the flag
            // it names ("isArchived"; none: no, but an actor's "isActive": neither archived nor deleted) as it allows; an actor's
            // enabled states, what keeps none as Enabled.
            if (Regex.Match(name, "^(is[A-Z]\\w*)Options$") is { Success: true } flag && Shapes.Number(raw) is { } options)
            {
                static bool Holds(JsonObject e, string flag, string service) => e[flag] is JsonValue set && set.TryGetValue<bool>(out var yes) ? yes
                    : flag == "isActive" && service == "actor" && !Holds(e, "isArchived", service) && !Holds(e, "isDeleted", service);
                found = found.Where(e => options == 0 || ((Holds(e, flag.Groups[1].Value, service) ? 1 : 2) & options) != 0).ToList();
                continue;
            }
            // A document asked by its items ("productInstanceIds": an item's invoices, sales, orders) is kept where it names one of them (as an item's usage does).
            if (name == "productInstanceIds" && service != "productInstance")
            {
                found = found.Where(e => wanted.Any(w => Instances.Names(e, int.Parse(w)))).ToList();
                continue;
            }
            // "isSoldStates" (Sold 1, NotSold 2) keeps an item by whether it was sold ("soldAt": Instances).
            if (name == "isSoldStates")
            {
                found = found.Where(e => wanted.Contains(e["soldAt"] is null ? "2" : "1")).ToList();
                continue;
            }
            if (name == "enabledStates")
            {
                found = found.Where(e => wanted.Contains(Text(e["enabledState"] as JsonValue ?? JsonValue.Create(1)))).ToList();
                continue;
            }
            if (name.EndsWith("After") && Shapes.Time(raw) is { } after)
            {
                found = found.Where(e => Times(e, name[..^"After".Length] + "At").Any(at => at > after)).ToList();
                continue;
            }
            if (name is "count" or "offset" or "modelType" or "organizationUnitId" || !Regex.IsMatch(name, "Ids?$") && !found.Any(e => Named(e, name, service, own) is not null)) continue;
            // A product page entry keeps the product (its number) under "product".
            found = found.Where(e => Values(Named(e, name, service, own) ?? (Regex.IsMatch(name, "Ids?$") ? null : Field(e, "identifier")))
                .Concat(name == "barCodes" ? Values((e["product"] as JsonObject ?? e)["identifier"]) : []).Any(wanted.Contains) != name.StartsWith("exclude")).ToList();
        }
        return found;
    }

    /// <summary>
    /// <paramref name="found"/> in the order a page request asks ("sortInfo", the first entry first: its property, the number
    /// of a member of the "…SortProperty" enum of the request's sort info, and its "sortDirection", 1 ascending, 2 descending):
    /// by the field that the member's name names (see <see cref="Named"/>; in a product page entry's "product" first; "createdAt", where none is kept, the time of the
    /// "createdInfo"), its time, number or text; what holds none comes first ascending.
    /// </summary>
    public static List<JsonObject> Sorted(List<JsonObject> found, JsonObject sent)
    {
        var property = SortInfos.GetOrAdd((string?)sent["modelType"] ?? "", SortProperty);
        IOrderedEnumerable<JsonObject>? sorted = null;
        foreach (var info in property is null ? [] : (Shapes.Unwrap(Shapes.Get(sent, "sortInfo")) as JsonArray ?? []).OfType<JsonObject>())
        {
            if (Enum.GetName(property.PropertyType, Enum.ToObject(property.PropertyType, Shapes.Number(Shapes.Get(info, property.Name)) ?? 0)) is not { } member) continue;
            var name = Shapes.Camel(member);
            // An entry that keeps the product under "product" (a product page entry) sorts by the product's own field (its number).
            Func<JsonObject, (DateTimeOffset?, decimal?, string?)> key = e => Key((e["product"] is JsonObject product ? Named(product, name, "", true) : null)
                ?? Named(e, name, "", true) ?? (name.EndsWith("At") ? Named(e, name[..^2] + "Info", "", true) : null));
            var descending = Shapes.Number(Shapes.Get(info, "sortDirection")) == 2;
            sorted = sorted is null ? descending ? found.OrderByDescending(key) : found.OrderBy(key) : descending ? sorted.ThenByDescending(key) : sorted.ThenBy(key);
        }
        return sorted?.ToList() ?? found;
    }

    private static readonly ConcurrentDictionary<string, PropertyInfo?> SortInfos = new();

    /// <summary>The enum property of the sort info that the request (its "modelType") sends ("property" of a GetSalesPageRequest's
    /// SaleSortInfo, a SaleSortProperty), as the service-client assemblies loaded define it.</summary>
    private static PropertyInfo? SortProperty(string request)
    {
        var type = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name?.EndsWith(".Web.ServiceClients") == true)
            .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.OfType<Type>(); } })
            .FirstOrDefault(t => t.Name == request && t.GetProperty("SortInfo") is not null)?.GetProperty("SortInfo")!.PropertyType;
        while (type is { IsGenericType: true }) type = type.GetGenericArguments()[^1];
        return type?.GetProperties().FirstOrDefault(p => p.PropertyType.IsEnum && p.PropertyType.Name != "SortDirection");
    }

    /// <summary>What a kept value sorts and compares by: its time, else its number and text; an object (a ModificationInfo) its time.</summary>
    private static (DateTimeOffset?, decimal?, string?) Key(JsonNode? node) => Shapes.Unwrap(node) switch
    {
        JsonValue v when Shapes.Time(v) is { } at => (at, null, null),
        JsonValue v => (null, decimal.TryParse(Text(v), NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : null, Text(v)),
        JsonObject o => (Times(o, "At").Cast<DateTimeOffset?>().FirstOrDefault(), null, null),
        _ => (null, null, null),
    };

    private static int Compare(JsonNode a, JsonNode b) => Comparer<(DateTimeOffset?, decimal?, string?)>.Default.Compare(Key(a), Key(b));

    /// <summary>The field of <paramref name="entity"/> that a request's <paramref name="name"/> names, else the one that a
    /// shorter form of the name names: less a run of its words but the last ("customerActorId" the "actorId" of the
    /// order's actor, "roleSystemName" the "roleNames" an actor was created with; "eventLogRecordId" of the eventLog
    /// service, "eventLogId", is its own id, as "productIds" of the product service and "integrationId", the end of
    /// "worldlineIntegrationId", of the worldlineIntegration service; for an id that the read model has, only a part's
    /// (<paramref name="own"/> false: the order's own "organizationalUnitId" is not its "collectAtOrganizationalUnitId",
    /// but a stock draft's is its "belongsToOrganizationalUnitId"), or its first word, a plural ("statesToInclude" the
    /// "state"), or the service's own one ("draftIds" of the stockTransfer service its "stockTransferDraftId"), or its two
    /// words the other way round ("numericIdentifier" a sale's "identifierNumeric"), or the account a booked entry keeps
    /// ("accountId" its "financialAccountId"), or the actor its part names ("customerId" the "actorId" of an invoice's "customer").</summary>
    private static JsonNode? Named(JsonObject entity, string name, string service, bool own)
    {
        var words = Regex.Split(name, "(?=[A-Z])");
        var forms = Enumerable.Range(1, Math.Max(0, words.Length - 2))
            .SelectMany(left => Enumerable.Range(0, words.Length - left).Reverse().Select(start => string.Concat(words[..start].Concat(words[(start + left)..]))))
            .Prepend(name).Append(words.Length > 1 && words[0].EndsWith('s') ? words[0] : "").Append(service + char.ToUpperInvariant(name[0]) + name[1..])
            .Append(words.Length == 2 ? words[1] + words[0] : "").Append(name == "accountId" ? "financialAccountId" : "")
            .Where(form => form.Length > 0).Select(Shapes.Camel);
        return forms.Select(form => Field(entity, form) is { } field && (own || form.EndsWith(name, StringComparison.OrdinalIgnoreCase) || field.Parent != entity || !Regex.IsMatch(name, "Ids?$")) ? field
            : Ends(service + "Id", form.TrimEnd('s')) ? entity["id"] : null).FirstOrDefault(field => field is not null)
            // "customerId" the "actorId" of the entity's "customer" (an invoice's).
            ?? (name.EndsWith("Id") && entity[name[..^2]] is JsonObject part ? part["actorId"] : null);
    }

    /// <summary>The field of <paramref name="entity"/> that a request's <paramref name="name"/> names: the same name
    /// (or its singular or plural) at the top or deeper (that of each line that has it: "productIds" any of a sale's
    /// lines), or for a list the longest top-level name that it ends with ("purchaseOrderDeliveryStates" names
    /// "deliveryState", "organizationalUnitIds" no entity's own "id").</summary>
    private static JsonNode? Field(JsonObject entity, string name)
    {
        string[] names = [name, name.TrimEnd('s'), name + "s"];
        if (entity.FirstOrDefault(p => names.Contains(p.Key, StringComparer.OrdinalIgnoreCase)).Value is { } top) return top;
        if (name.EndsWith('s') && entity.Where(p => p.Key != "id" && name.TrimEnd('s').EndsWith(p.Key, StringComparison.OrdinalIgnoreCase) && char.IsUpper(name[name.TrimEnd('s').Length - p.Key.Length]))
                .OrderByDescending(p => p.Key.Length).FirstOrDefault().Value is { } end) return end;
        var deeper = entity.Select(p => p.Value).SelectMany(v => v is JsonArray a ? a.OfType<JsonObject>() : v is JsonObject o ? [o] : [])
            .Select(inner => Field(inner, name)).OfType<JsonNode>().ToList();
        return deeper.Count > 1 ? new JsonArray(deeper.Select(f => f.DeepClone()).ToArray()) : deeper.FirstOrDefault();
    }

    /// <summary>Every scalar value in <paramref name="node"/>, at any depth, as text.</summary>
    private static IEnumerable<string> Values(JsonNode? node) => node switch
    {
        JsonObject o => o.SelectMany(p => Values(p.Value)),
        JsonArray a => a.SelectMany(Values),
        JsonValue v => [Text(v)],
        _ => [],
    };

    private static string Text(JsonValue value) => value.ToJsonString().Trim('"');

    /// <summary>The times in <paramref name="node"/>, at any depth, under a name that ends with <paramref name="end"/>.</summary>
    private static IEnumerable<DateTimeOffset> Times(JsonNode? node, string end) => node switch
    {
        JsonObject o => o.SelectMany(p => p.Key.EndsWith(end, StringComparison.OrdinalIgnoreCase) && Shapes.Time(p.Value) is { } at ? [at] : Times(p.Value, end)),
        JsonArray a => a.SelectMany(i => Times(i, end)),
        _ => [],
    };

    /// <summary>Keeps when <paramref name="entity"/> was made (<paramref name="made"/>) and changed, as read models name
    /// it: "createdInfo" (a ModificationInfo's "modifiedAt", and "modifiedBy" the signed-in user <paramref name="by"/>),
    /// "createdAt" and "createdBy" once (and <paramref name="by"/> as its operator, "operatorUserId", where it names none:
    /// an order's "Oprettet af"), "updatedInfo" at each change; to the millisecond, as the clients send times (a
    /// "modifiedAfter" the time last read finds no later change).</summary>
    public static void Stamp(JsonObject entity, bool made, int? by = null)
    {
        var now = Now;
        if (made && entity["createdInfo"] is null)
        {
            (entity["createdInfo"], entity["createdAt"], entity["createdBy"]) = (new JsonObject { ["modifiedAt"] = now, ["modifiedBy"] = by }, now, by);
            if (by is not null && entity["operator"] is null) entity["operatorUserId"] ??= by;
        }
        entity["updatedInfo"] = new JsonObject { ["modifiedAt"] = now };
    }

    public void Remove(string key, IEnumerable<JsonObject> entities)
    {
        foreach (var entity in entities.ToList())
        {
            All(key).Remove(entity);
            if (IdOf(entity) is { } id) _files.Remove((key, id));
        }
    }

    /// <summary>Removes the entities of <paramref name="module"/> that name entity <paramref name="id"/> of
    /// <paramref name="service"/> by their "&lt;service&gt;Id", but for those booked (a stock draft's booked lines).</summary>
    public void RemoveNaming(string module, string service, int id)
    {
        foreach (var key in _kept.Keys.Where(k => k.StartsWith(module + "/", StringComparison.OrdinalIgnoreCase)).ToList())
            Remove(key, All(key).Where(e => Shapes.Unwrap(e[service + "Id"]) is JsonValue named && named.ToJsonString() == id.ToString() && e["isBooked"] is null));
    }

    public void KeepFile(string key, int id, KeptFile file) => _files[(key, id)] = file;

    public KeptFile? FileOf(string key, int id) => _files.GetValueOrDefault((key, id));

    /// <summary>Now, to the millisecond, as the clients send times (Stamp).</summary>
    public static DateTimeOffset Now => DateTimeOffset.FromUnixTimeMilliseconds(DateTimeOffset.Now.ToUnixTimeMilliseconds()).ToLocalTime();

    /// <summary>A record of who did something and when: "by" the signed-in user, "at" <paramref name="at"/>, else now.</summary>
    public JsonObject Trace(DateTimeOffset? at = null) => new() { ["by"] = SignedIn, ["at"] = at ?? DateTimeOffset.Now };
}
