// Stand-in for the Qualara server (not in this repo): keeps what the service clients send, per module and service
// ("module/service"), in memory, with the files they upload.
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public sealed class Store
{
    private readonly Dictionary<string, List<JsonObject>> _kept = new(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, int> _lastIds = new(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<(string Key, int Id), KeptFile> _files = new();

    public record KeptFile(byte[] Content, string Name, string MediaType);

    public List<JsonObject> All(string key) => _kept.TryGetValue(key, out var list) ? list : _kept[key] = [];

    /// <summary>Keeps the values of <paramref name="sent"/> (and of its model updates) under <paramref name="id"/>,
    /// else a new id.</summary>
    public JsonObject Keep(string key, JsonObject sent, int? id = null)
    {
        var next = Math.Max(id ?? _lastIds.GetValueOrDefault(key) + 1, _lastIds.GetValueOrDefault(key));
        _lastIds[key] = next;
        var entity = new JsonObject { ["id"] = id ?? next };
        Merge(entity, sent);
        All(key).Add(entity);
        return entity;
    }

    public static void Merge(JsonObject entity, JsonObject sent)
    {
        foreach (var (name, value) in sent)
        {
            if (name is "id" or "entityId" or "modelType") continue;
            if (name == "modelUpdates" && value is JsonArray updates)
            {
                foreach (var update in updates.OfType<JsonObject>())
                foreach (var (field, fieldValue) in update)
                    if (field is not ("modelType" or "id"))
                        entity[field] = Shapes.Unwrap(fieldValue)?.DeepClone();
            }
            else
                entity[name] = Shapes.Unwrap(value)?.DeepClone();
        }
    }

    public JsonObject? Find(string key, int id) => All(key).FirstOrDefault(e => IdOf(e) == id);

    /// <summary>The id a request names: "id", "entityId" or "&lt;service&gt;Id".</summary>
    public static int? RequestedId(JsonObject sent, string service) =>
        new[] { "id", "entityId", service + "Id" }.Select(name => Shapes.Unwrap(Shapes.Get(sent, name)))
            .Select(value => value is JsonValue v && v.TryGetValue<int>(out var id) ? id : (int?)null)
            .FirstOrDefault(id => id is not null);

    public static int? IdOf(JsonObject entity) => entity["id"] is JsonValue v && v.TryGetValue<int>(out var id) ? id : null;

    /// <summary>
    /// What a list request finds: the kept entities whose value of each value the request sends (or of its singular:
    /// "ids" → "id") is among those sent. What no kept entity has (paging, options) does not filter.
    /// </summary>
    public List<JsonObject> Filter(string key, JsonObject sent)
    {
        var found = All(key).ToList();
        foreach (var (name, raw) in sent)
        {
            var wanted = Shapes.Unwrap(raw) switch
            {
                JsonArray values => values.OfType<JsonValue>().Select(Text).ToHashSet(StringComparer.OrdinalIgnoreCase),
                JsonValue value => new HashSet<string>([Text(value)], StringComparer.OrdinalIgnoreCase),
                _ => null,
            };
            if (wanted is not { Count: > 0 }) continue;
            var field = new[] { name, name.EndsWith('s') ? name[..^1] : name }.FirstOrDefault(f => found.Any(e => e.ContainsKey(f)));
            if (field is not null)
                found = found.Where(e => Shapes.Unwrap(e[field]) is JsonValue value && wanted.Contains(Text(value))).ToList();
        }
        return found;
    }

    private static string Text(JsonValue value) => value.ToJsonString().Trim('"');

    public void Remove(string key, IEnumerable<JsonObject> entities)
    {
        foreach (var entity in entities.ToList())
        {
            All(key).Remove(entity);
            if (IdOf(entity) is { } id) _files.Remove((key, id));
        }
    }

    public void KeepFile(string key, int id, KeptFile file) => _files[(key, id)] = file;

    public KeptFile? FileOf(string key, int id) => _files.GetValueOrDefault((key, id));
}
