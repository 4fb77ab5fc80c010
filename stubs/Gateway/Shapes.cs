// Stand-in for the Qualara server (not in this repo): gives its answers the shape of the value type T of the
// Response<T> that each service client expects, read from the Qualara.<Module>.Web.ServiceClients assemblies.
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public sealed class Shapes
{
    private const string ClientsFiles = "Qualara.*.Web.ServiceClients.dll";
    private static readonly string[] GoodCodes = ["Success", "Allow", "Done", "Ok"];

    /// <summary>T of Response&lt;T&gt; per "service/operation": a client class XApiServiceClient posts its method
    /// YAsync to ".../x/y" (module aside: no service name is used by two modules).</summary>
    private readonly Dictionary<string, Type> _types = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>Per model update (IModelUpdateContract&lt;T&gt;): T's list of per-unit records, those of an
    /// OrganizationalUnitId and its Item ("overridableProperties" of a ProductCategory).</summary>
    private readonly Dictionary<string, string> _units = new();

    public Shapes(string? clientsRoot)
    {
        var assemblies = ClientAssemblies(clientsRoot);
        foreach (var update in assemblies.SelectMany(TypesOf).Where(t => t.IsClass && t.Name.EndsWith("Update")))
            try
            {
                if (update.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.Name == "IModelUpdateContract`1")?.GetGenericArguments()[0].GetProperties()
                        .FirstOrDefault(p => Element(p.PropertyType) is { } e && e.GetProperty("OrganizationalUnitId") is not null && e.GetProperty("Item") is not null) is { } units)
                    _units[update.Name] = Camel(units.Name);
            }
            catch (Exception e) when (e is TypeLoadException or FileNotFoundException) { }
        foreach (var assembly in assemblies)
        foreach (var type in TypesOf(assembly).Where(t => t.IsClass && t.Name.EndsWith("ApiServiceClient")))
        {
            var service = Camel(type.Name[..^"ApiServiceClient".Length]);
            try
            {
                foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    if (method.Name.EndsWith("Async") && ValueType(method.ReturnType) is { } value)
                        _types[$"{service}/{Camel(method.Name[..^"Async".Length])}"] = value;
            }
            catch (Exception e) when (e is TypeLoadException or FileNotFoundException) { }
        }
    }

    public int Count => _types.Count;

    /// <summary>The kept entity of a type's name ("ProductCategory") and id: what a "…Id" reference reads as.</summary>
    public Func<string, int, JsonObject?> Referenced { get; set; } = (_, _) => null;

    public Type? Of(string service, string operation) => _types.GetValueOrDefault($"{service}/{operation}");

    public string? UnitsOf(string update) => _units.GetValueOrDefault(update);

    /// <summary>The client assemblies already loaded or beside this program, then the newest of each found under
    /// <paramref name="root"/> (their bin folders).</summary>
    private static List<Assembly> ClientAssemblies(string? root)
    {
        var found = AppDomain.CurrentDomain.GetAssemblies().Where(a => IsClients(a.GetName().Name)).ToList();
        bool Known(string name) => found.Any(a => a.GetName().Name == name);
        foreach (var path in Directory.GetFiles(AppContext.BaseDirectory, ClientsFiles))
            if (!Known(Path.GetFileNameWithoutExtension(path)))
                found.Add(Assembly.Load(Path.GetFileNameWithoutExtension(path)));
        if (root is null || !Directory.Exists(root)) return found;
        var options = new EnumerationOptions { RecurseSubdirectories = true, IgnoreInaccessible = true };
        foreach (var copies in Directory.EnumerateFiles(root, ClientsFiles, options)
                     .Where(p => !p.Contains($"{Path.DirectorySeparatorChar}obj{Path.DirectorySeparatorChar}"))
                     .GroupBy(Path.GetFileNameWithoutExtension))
            if (!Known(copies.Key))
                try { found.Add(Assembly.LoadFrom(copies.OrderByDescending(File.GetLastWriteTimeUtc).First())); }
                catch (Exception e) when (e is BadImageFormatException or FileLoadException) { }
        return found;
    }

    private static bool IsClients(string? name) =>
        name is not null && name.StartsWith("Qualara.") && name.EndsWith(".Web.ServiceClients");

    private static IEnumerable<Type> TypesOf(Assembly assembly)
    {
        try { return assembly.GetTypes(); }
        catch (ReflectionTypeLoadException e) { return e.Types.OfType<Type>(); }
    }

    /// <summary>Task&lt;Response&lt;T&gt;&gt; (or a ResponseList&lt;T&gt;, a Response&lt;IList&lt;T&gt;&gt;) gives T.</summary>
    private static Type? ValueType(Type returned)
    {
        if (!returned.IsGenericType || returned.GetGenericTypeDefinition() != typeof(Task<>)) return null;
        for (var r = returned.GetGenericArguments()[0]; r is not null; r = r.BaseType)
            if (r.IsGenericType && r.GetGenericTypeDefinition().Name == "Response`1") return r.GetGenericArguments()[0];
        return null;
    }

    /// <summary>
    /// The answer of type <paramref name="type"/> (unknown: the plain JSON) about <paramref name="one"/> (the entity
    /// the request names, or made) or <paramref name="many"/> (those a list request finds).
    /// </summary>
    public JsonNode? Answer(Type? type, JsonObject? one, List<JsonObject>? many, int? found = null)
    {
        if (type is null) return one?.DeepClone() ?? (many is null ? null : new JsonArray(many.Select(e => e.DeepClone()).ToArray()));
        type = Nullable.GetUnderlyingType(type) ?? type;
        var generic = type.IsGenericType ? type.GetGenericTypeDefinition().Name : "";
        var first = one ?? many?.FirstOrDefault();
        if (type.Name == "Unit" || type == typeof(string)) return null;
        if (type == typeof(bool)) return many is not null ? many.Count > 0 : one is not null;
        if (IsNumber(type)) return many is not null ? many.Count : one?["id"]?.DeepClone() ?? 0;
        if (type.IsEnum) return Good(type);
        if (generic is "GetResult`1" && IsNumber(type.GetGenericArguments()[0]) && many is not null)
            return new JsonObject { ["resultCode"] = 0, ["value"] = many.Count };
        if (generic is "GetResult`1" or "KeyedResult`2")
        {
            var result = new JsonObject { ["resultCode"] = first is null ? 1 : 0, ["value"] = Conform(first, type.GetGenericArguments()[^1]) };
            if (generic == "KeyedResult`2") result["key"] = Conform(IsScalar(type.GetGenericArguments()[0]) ? first?["id"] : first, type.GetGenericArguments()[0]);
            return result;
        }
        var entries = many ?? (one is null ? [] : [one]);
        if (generic == "GetListResult`1")
            return new JsonObject { ["entities"] = List(type.GetGenericArguments()[0], entries), ["moreAvailable"] = false };
        if (Element(type) is { } element) return List(element, entries);
        var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
        if (many is not null && properties.Where(p => p.CanWrite && Element(p.PropertyType) is { } e && !IsScalar(e)).OrderBy(p => p.Name != "Entries").FirstOrDefault() is { } list)
        {
            // A page: its list ("Entries" where it has more than one) holds the window asked of what was found (found, where a window was taken), its counts count all found.
            var page = new JsonObject { [Camel(list.Name)] = List(Element(list.PropertyType)!, many) };
            foreach (var count in properties.Where(p => p.Name.EndsWith("Count") && IsNumber(Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType)))
                page[Camel(count.Name)] = found ?? many.Count;
            return page;
        }
        return Conform(first ?? new JsonObject(), type);
    }

    /// <summary>The read model of <paramref name="service"/>: what its get&lt;Service&gt; answers.</summary>
    public Type? ReadModel(string service)
    {
        var type = Of(service, "get" + char.ToUpperInvariant(service[0]) + service[1..]);
        while (type is { IsGenericType: true } && type.GetGenericTypeDefinition().Name is "GetResult`1" or "Optional`1" or "Nullable`1")
            type = type.GetGenericArguments()[^1];
        return type;
    }

    /// <summary>The read model's list of lines: its list property named "…Items".</summary>
    public string? ItemsOf(string service) =>
        ReadModel(service)?.GetProperties().FirstOrDefault(p => p.Name.EndsWith("Items") && Element(p.PropertyType) is { } e && !IsScalar(e)) is { } items ? Camel(items.Name) : null;

    /// <summary>The state that an operation names ("approve…", "mark…Done", "register…InStock"): the read model's state
    /// property and the member of its enum that the operation's words, the service's name aside, hold (the longest);
    /// for words ending "ready" ("setSalesOrderReady"), the member after the first (made ready, an entity leaves its new
    /// state: a sales order's Draft for InProgress); for "", the first member (a new entity's state).</summary>
    public (string Name, long Value)? StateOf(string service, string operation)
    {
        var words = operation.Replace(service, "", StringComparison.OrdinalIgnoreCase).ToLowerInvariant();
        var states = ReadModel(service)?.GetProperties().Where(p => p.Name.EndsWith("State") && (Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType).IsEnum)
            .OrderBy(p => p.Name != "State").ToList();
        foreach (var state in states ?? [])
        {
            var type = Nullable.GetUnderlyingType(state.PropertyType) ?? state.PropertyType;
            var named = Enum.GetNames(type).Where(n => n.Length > 2 && (words.Contains(n.ToLowerInvariant()) || n.EndsWith("ed") && words.Contains(n[..^2].ToLowerInvariant())))
                .MaxBy(n => n.Length);
            if (named is not null) return (Camel(state.Name), Convert.ToInt64(Enum.Parse(type, named)));
            if (words.EndsWith("ready") && state.Name == "State") return ("state", Convert.ToInt64(Enum.GetValues(type).GetValue(1)));
        }
        return states?.FirstOrDefault(p => p.Name == "State" && operation == "") is { } first
            ? ("state", Convert.ToInt64(Enum.GetValues(Nullable.GetUnderlyingType(first.PropertyType) ?? first.PropertyType).GetValue(0))) : null;
    }

    /// <summary>The read model's flags that an operation names: "Is&lt;Word&gt;" (bool) and "&lt;Word&gt;At" (a time), where the
    /// operation's words, the service's name aside, hold the word or its stem ("discard" of "Discarded").</summary>
    public IEnumerable<PropertyInfo> FlagsOf(string service, string operation)
    {
        var words = operation.Replace(service, "", StringComparison.OrdinalIgnoreCase).ToLowerInvariant();
        return (ReadModel(service)?.GetProperties() ?? []).Where(p => System.Text.RegularExpressions.Regex.Match(p.Name,
                (Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType) == typeof(bool) ? "^Is([A-Z][a-z]{3,})$" : "^([A-Z][a-z]{3,})At$") is { Success: true } m
            && (Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType) is var t && (t == typeof(bool) || t == typeof(DateTimeOffset))
            && (words.Contains(m.Groups[1].Value.ToLowerInvariant()) || m.Groups[1].Value.EndsWith("ed") && words.Contains(m.Groups[1].Value[..^2].ToLowerInvariant())));
    }

    /// <summary>The read model's other states that read as their first member where none is kept (not nullable, without a
    /// member 0: a purchase order's DeliveryState None), each with that member: where a new entity starts.</summary>
    public IEnumerable<(string Name, long Value)> OtherStatesOf(string service) =>
        (ReadModel(service)?.GetProperties() ?? []).Where(p => p.Name != "State" && p.Name.EndsWith("State") && p.PropertyType.IsEnum && !Enum.IsDefined(p.PropertyType, Enum.ToObject(p.PropertyType, 0)))
            .Select(p => (Camel(p.Name), Convert.ToInt64(Enum.GetValues(p.PropertyType).GetValue(0))));

    public static bool IsKeyedList(Type? type) => type is not null && Element(type) is { IsGenericType: true } e && e.GetGenericTypeDefinition().Name == "KeyedResult`2";

    /// <summary>True for the answers that name one entity (a GetResult, a single object), not a list or a value.</summary>
    public static bool NamesOne(Type? type)
    {
        if (type is null) return false;
        type = Nullable.GetUnderlyingType(type) ?? type;
        return !IsScalar(type) && type.Name != "Unit" && Element(type) is null
               && !(type.IsGenericType && type.GetGenericTypeDefinition().Name is "GetResult`1" or "KeyedResult`2" or "GetListResult`1");
    }

    private JsonArray List(Type element, List<JsonObject> entries) =>
        new(entries.Select(e => Answer(element, e, null)).ToArray());

    /// <summary>What of <paramref name="node"/> fits <paramref name="type"/>: the properties it has, Optional&lt;T&gt; as
    /// {"value":…}, polymorphic models as sent (with their "modelType"); the rest is left out, so the client's
    /// deserializer keeps its defaults.</summary>
    private JsonNode? Conform(JsonNode? node, Type type, int depth = 0)
    {
        type = Nullable.GetUnderlyingType(type) ?? type;
        if (type.IsGenericType && type.GetGenericTypeDefinition().Name == "Optional`1")
            return Conform(Unwrap(node), type.GetGenericArguments()[0], depth) is { } inner ? new JsonObject { ["value"] = inner } : null;
        node = Unwrap(node);
        if (node is null) return null;
        if (type == typeof(object)) return node.DeepClone();
        if (node is JsonValue value) return Fits(value.GetValueKind(), type) ? value.DeepClone() : null;
        if (Element(type) is { } element)
            return node is JsonArray array ? new JsonArray(array.Select(i => Conform(i, element, depth)).OfType<JsonNode>().ToArray()) : null;
        if (node is not JsonObject source || IsScalar(type)) return null;
        if (source.ContainsKey("modelType")) return source.DeepClone();
        if (type.IsAbstract || type.IsInterface) return null;
        var conformed = new JsonObject();
        foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (property.GetIndexParameters().Length > 0) continue;
            var (kept, deeper) = Get(source, property.Name) is { } sent ? (sent, 0) : Form(source, property, depth);
            if ((Conform(kept, property.PropertyType, depth + deeper) ?? Missing(source, property, type, depth)) is { } fit)
                conformed[Camel(property.Name)] = fit;
        }
        return conformed;
    }

    /// <summary>What <paramref name="source"/> keeps of <paramref name="property"/> under a name that differs only in
    /// form: "xSource" for "x", "x" for "xRootValue" (a variant's cost price), "x": {id} for "xId" and back ("productCategoryId" for "category", the kept category), a name
    /// that ends with the read one ("calculationLines" for "lines").</summary>
    private (JsonNode? Kept, int Deeper) Form(JsonObject source, PropertyInfo property, int depth)
    {
        var name = property.Name;
        var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
        if (Get(source, name + "Source") is { } text) return (text, 0);
        if (name.EndsWith("RootValue") && Get(source, name[..^"RootValue".Length]) is { } root) return (root, 0);
        // An info's entity (an ImportAccountingDraftInfo's draft) is the entity itself (Missing), not one a "…<Name>Id" names.
        if (property.DeclaringType!.Name == type.Name + "Info") return (null, 0);
        // A reference to the entity itself ("invoice": an InvoiceReference's invoiceId, a CopyPurchaseInvoiceResult's
        // purchaseInvoiceId) is its id.
        if (name == property.DeclaringType!.Name.Replace("Reference", "Id") || name.EndsWith("Id") && property.DeclaringType.Name.EndsWith(name[..^2] + "Result")) return (source["id"], 0);
        if (name.EndsWith("Id") && Unwrap(Get(source, name[..^2])) is JsonObject inner) return (Get(inner, "id"), 0);
        // A result's code or kind is its own (Missing: its success), not a field that ends so (a purchase invoice's paymentKind).
        if (property.DeclaringType.Name.EndsWith("Result") && type.IsEnum && (name.EndsWith("Code") || name.EndsWith("Kind"))) return (null, 0);
        foreach (var (key, value) in source)
        {
            if (value is null || key.Length < 4 || name.Length < 4) continue;
            if (!IsScalar(type) && type.GetProperty("Id") is not null && key.EndsWith(name + "Id", StringComparison.OrdinalIgnoreCase))
                return Unwrap(value) is JsonValue id && id.TryGetValue<int>(out var n) && depth < 2 && Referenced(type.Name, n) is { } kept
                    ? (kept, 1) : (new JsonObject { ["id"] = Unwrap(value)?.DeepClone() }, 0);
            if (Boundary(key, name)) return (value, 0);
        }
        return (null, 0);
    }

    /// <summary>Declared nullable ("T?"); unknown where its attributes don't load (a package beside the clients only).</summary>
    private static bool IsNullable(PropertyInfo property)
    {
        try { return new NullabilityInfoContext().Create(property).ReadState == NullabilityState.Nullable; }
        catch (FileNotFoundException) { return false; }
    }

    /// <summary>True when <paramref name="longer"/> ends with <paramref name="end"/> as a word ("displayName", "name").</summary>
    public static bool Boundary(string longer, string end) =>
        longer.Length > end.Length && longer.EndsWith(end, StringComparison.OrdinalIgnoreCase) && char.IsUpper(longer[^end.Length]);

    /// <summary>What the read type holds where nothing was kept: a result's code (and IsSuccess) its success, an enum without 0 its
    /// first member, a list empty, an inner object (Optional or declared not null) made of the same entity: a value
    /// (no Id), a result's part or an info's or page entry's entity (a StockTransferDraftInfo's draft, a ProductPageEntry's product) always, an entity when the
    /// source holds any of its own fields: not only the id, identifier or display name that every entity has, nor the id
    /// of another part the owner reads (a product is not its maker, a task not its sales order, a label draft entry's
    /// product id no variant), nor a field the owner reads itself (a stock draft entry's sales price no variant, an account's
    /// metadata record no VAT type).</summary>
    private JsonNode? Missing(JsonObject source, PropertyInfo property, Type owner, int depth)
    {
        var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
        var optional = type.IsGenericType && type.GetGenericTypeDefinition().Name == "Optional`1";
        if (optional) type = Nullable.GetUnderlyingType(type.GetGenericArguments()[0]) ?? type.GetGenericArguments()[0];
        else if (type != property.PropertyType || IsNullable(property)) return null;
        JsonNode? made = null;
        if (type == typeof(bool) && owner.Name.EndsWith("Result") && property.Name == "IsSuccess") made = true;
        else if (type.IsEnum)
            made = owner.Name.EndsWith("Result") && property.Name.EndsWith("Code") ? Good(type)
                : Enum.IsDefined(type, Enum.ToObject(type, 0)) || Enum.GetValues(type).Length == 0 ? null
                : Convert.ToInt64(Enum.IsDefined(type, "Inherit") ? Enum.Parse(type, "Inherit") : Enum.GetValues(type).GetValue(0)); // an override mode: Inherit
        else if (Element(type) is not null) made = new JsonArray();
        else if (!IsScalar(type) && type != typeof(object) && !type.IsAbstract && !type.IsInterface && depth < 2
                 && (type.GetProperty("Id") is null || owner.Name.EndsWith("Result")
                     || owner.Name == type.Name + "Info" || owner.Name == type.Name + "PageEntry"
                     || type.GetProperties().Any(p => p.Name is not ("Id" or "Identifier" or "DisplayName") && !(p.Name.EndsWith("Id") && owner.GetProperty(p.Name[..^2]) is not null)
                         && owner.GetProperty(p.Name) is null && Get(source, p.Name) is not null)))
            made = Conform(source, type, depth + 1);
        return optional && made is not null ? new JsonObject { ["value"] = made } : made;
    }

    private static bool Fits(JsonValueKind kind, Type type) => kind switch
    {
        JsonValueKind.Number => IsNumber(type) || type.IsEnum,
        JsonValueKind.True or JsonValueKind.False => type == typeof(bool),
        JsonValueKind.String => type == typeof(string) || type == typeof(DateTime) || type == typeof(DateTimeOffset)
                                || type == typeof(Guid) || type == typeof(TimeSpan) || type == typeof(DateOnly) || type == typeof(TimeOnly),
        _ => false,
    };

    /// <summary>An Optional's {"value":…} gives its value.</summary>
    public static JsonNode? Unwrap(JsonNode? node) =>
        node is JsonObject { Count: 1 } o && o.TryGetPropertyValue("value", out var inner) ? inner : node;

    /// <summary>A kept whole number (an id, or a state the stand-in keeps as a long: Shapes.StateOf), else null.</summary>
    public static int? Number(JsonNode? node) => Unwrap(node) is JsonValue v ? v.TryGetValue<int>(out var n) ? n : v.TryGetValue<long>(out var l) ? (int)l : null : null;

    /// <summary>A kept time, as sent (text) or as kept by the stand-in itself (Store.Stamp), else null.</summary>
    public static DateTimeOffset? Time(JsonNode? node) => Unwrap(node) is JsonValue v && (v.TryGetValue<DateTimeOffset>(out var at)
        || v.TryGetValue<string>(out var text) && DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, out at)) ? at : null;

    public static JsonNode? Get(JsonObject source, string name) =>
        source.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Value;

    private static Type? Element(Type type)
    {
        if (type == typeof(string)) return null;
        if (type.IsArray) return type.GetElementType();
        var enumerable = type.IsInterface && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)
            ? type
            : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
        return enumerable?.GetGenericArguments()[0];
    }

    private static JsonNode Good(Type enumType)
    {
        var name = Enum.GetNames(enumType).FirstOrDefault(n => GoodCodes.Contains(n, StringComparer.OrdinalIgnoreCase))
                   ?? Enum.GetNames(enumType).FirstOrDefault();
        return name is null ? 0 : Convert.ToInt64(Enum.Parse(enumType, name));
    }

    private static bool IsNumber(Type type) =>
        type.IsPrimitive && type != typeof(bool) && type != typeof(char) || type == typeof(decimal);

    private static bool IsScalar(Type type) =>
        type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
        || type == typeof(DateTimeOffset) || type == typeof(Guid) || type == typeof(TimeSpan);

    public static string Camel(string name) => name.Length == 0 ? name : char.ToLowerInvariant(name[0]) + name[1..];

    /// <summary>A kept yes/no: true only where it is true.</summary>
    public static bool Flag(JsonNode? node) => Unwrap(node) is JsonValue value && value.TryGetValue<bool>(out var flag) && flag;
}
