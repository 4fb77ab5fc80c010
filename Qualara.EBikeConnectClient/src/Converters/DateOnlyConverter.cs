/*
 * Maps DateTime and nullable DateTime to JSON date strings with no time part. Reading accepts a
 * value the reader has already parsed as a DateTime, or text in the exact "yyyy-MM-dd" format.
 */
using System.Globalization;
using Newtonsoft.Json;

namespace Qualara.EBikeConnectClient.Converters;

/// <summary>
/// Writes only the date part of a DateTime ("2024-05-31") and reads it back.
/// </summary>
public class DateOnlyConverter : JsonConverter
{
    private const string Format = "yyyy-MM-dd";

    public override bool CanConvert(Type objectType) => objectType == typeof(DateTime) || objectType == typeof(DateTime?);

    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        if (reader.Value is DateTime dateTime)
        {
            // Drops the time of day, so a parsed value of 2024-05-31T10:00 reads back as
            // 2024-05-31 at midnight.
            return dateTime.Date;
        }
        var text = reader.Value?.ToString();
        if (string.IsNullOrWhiteSpace(text))
        {
            // For a non-nullable target, empty or whitespace text gives DateTime.MinValue rather
            // than null.
            return objectType == typeof(DateTime) ? default(DateTime) : null;
        }
        // Any other layout, such as "31.05.2024", makes ParseExact throw a FormatException instead
        // of returning a value.
        return DateTime.ParseExact(text, Format, CultureInfo.InvariantCulture);
    }

    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
    {
        if (value is DateTime dateTime)
        {
            writer.WriteValue(dateTime.ToString(Format, CultureInfo.InvariantCulture));
            return;
        }
        writer.WriteNull();
    }
}
