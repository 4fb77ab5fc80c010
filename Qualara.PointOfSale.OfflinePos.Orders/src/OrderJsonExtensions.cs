/*
 * Serializes order objects to and from JSON using the web defaults, which give camelCase names and
 * case-insensitive reading, and also include public fields. A custom converter keeps the runtime
 * type of each Dictionary<string, object> value. It writes every entry as a kind and string pair
 * and rebuilds the matching CLR type on read. Without it, object values would read back as
 * JsonElement instead of bool, decimal, OrderOption and the other value types.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Qualara.PointOfSale.OfflinePos.Orders;

public static class OrderJsonExtensions
{
    /// <summary>
    /// IncludeFields is required because the (Kind, Value) value tuples expose Item1 and Item2 as
    /// fields. Without it, each tuple would serialize as an empty object, and under camelCase
    /// naming its fields appear as item1 and item2.
    /// </summary>
    private static readonly JsonSerializerOptions Options = new(JsonSerializerDefaults.Web)
    {
        Converters = { new FieldValuesConverter() },
        IncludeFields = true,
    };

    public static string ToOrderJson<T>(this T value) => JsonSerializer.Serialize(value, Options);

    public static T FromOrderJson<T>(this string json) => JsonSerializer.Deserialize<T>(json, Options)!;

    private sealed class FieldValuesConverter : JsonConverter<Dictionary<string, object>>
    {
        public override Dictionary<string, object> Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            var result = new Dictionary<string, object>();
            // The inner dictionary of tuples does not match this converter's type, so reading
            // through Options does not recurse. A malformed value makes the Parse call throw, and
            // an unrecognised kind falls back to the raw string.
            foreach (var entry in JsonSerializer.Deserialize<Dictionary<string, (string Kind, string Value)>>(ref reader, Options) ?? new())
            {
                result[entry.Key] = entry.Value.Kind switch
                {
                    "bool" => bool.Parse(entry.Value.Value),
                    "decimal" => decimal.Parse(entry.Value.Value, System.Globalization.CultureInfo.InvariantCulture),
                    "int" => int.Parse(entry.Value.Value, System.Globalization.CultureInfo.InvariantCulture),
                    "date" => DateTimeOffset.Parse(entry.Value.Value, System.Globalization.CultureInfo.InvariantCulture),
                    "option" => new OrderOption(int.Parse(entry.Value.Value, System.Globalization.CultureInfo.InvariantCulture)),
                    "memo" => new OrderMemo(entry.Value.Value ?? ""),
                    "null" => null!,
                    _ => (object)entry.Value.Value!,
                };
            }
            return result;
        }

        public override void Write(Utf8JsonWriter writer, Dictionary<string, object> value, JsonSerializerOptions options)
        {
            var converted = new Dictionary<string, (string Kind, string Value)>();
            foreach (var (name, raw) in value)
            {
                // For example, 12.5m becomes ("decimal", "12.5"). A DateTimeOffset uses the
                // round-trip "O" format so its offset survives. Any other type is stored as "text"
                // via ToString and reads back as a plain string.
                converted[name] = raw switch
                {
                    null => ("null", null),
                    bool on => ("bool", on.ToString()),
                    decimal money => ("decimal", money.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                    int number => ("int", number.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                    DateTimeOffset date => ("date", date.ToString("O", System.Globalization.CultureInfo.InvariantCulture)),
                    OrderOption option => ("option", option.Id.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                    OrderMemo memo => ("memo", memo.Text),
                    _ => ("text", raw.ToString()),
                };
            }
            JsonSerializer.Serialize(writer, converted, Options);
        }
    }
}
