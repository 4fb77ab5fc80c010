/*
 * Maps DateTime and nullable DateTime to JSON. Reading tries the compact formats first, then a
 * general invariant-culture parse, and writes to whole-second ISO text.
 */
using System.Globalization;
using Newtonsoft.Json;

namespace Qualara.EBikeConnectClient.Converters;

/// <summary>
/// Reads dates sent as text, ISO ("2024-05-31", "2024-05-31T10:00:00") or compact ("20240531",
/// "20240531100000"); empty or unreadable text gives null. Writes ISO date and time.
/// </summary>
public class DateTimeConverter : JsonConverter
{
    private static readonly string[] CompactFormats = ["yyyyMMdd", "yyyyMMddHHmmss"];

    public override bool CanConvert(Type objectType) => objectType == typeof(DateTime) || objectType == typeof(DateTime?);

    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        if (reader.Value is DateTime dateTime)
        {
            return dateTime;
        }
        var text = reader.Value?.ToString();
        // Text such as "20240531" or "20240531100000" matches here. Null text simply fails to
        // match and moves on to the next step.
        if (DateTime.TryParseExact(text, CompactFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var compact))
        {
            return compact;
        }
        if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsed))
        {
            return parsed;
        }
        // Unreadable text becomes DateTime.MinValue for a non-nullable target, so a bad date does
        // not stop deserialization.
        return objectType == typeof(DateTime) ? default(DateTime) : null;
    }

    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
    {
        if (value is DateTime dateTime)
        {
            // Fractional seconds, the Kind and any offset are not written, so 10:00:00.750 UTC is
            // written as "…T10:00:00".
            writer.WriteValue(dateTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
            return;
        }
        writer.WriteNull();
    }
}
