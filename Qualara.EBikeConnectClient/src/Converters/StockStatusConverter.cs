using Newtonsoft.Json;
using Qualara.EBikeConnectClient.Inventory.Models;

namespace Qualara.EBikeConnectClient.Converters;

/// <summary>
/// Reads the stock value of an availability line, sent as a boolean ("true"/false) or as a status
/// name; anything else is Unknown.
/// </summary>
public class StockStatusConverter : JsonConverter
{
    public override bool CanConvert(Type objectType) => objectType == typeof(StockStatus);

    public override object ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        var text = reader.Value?.ToString();
        if (bool.TryParse(text, out var inStock))
        {
            return inStock ? StockStatus.InStock : StockStatus.NotInStock;
        }
        return Enum.TryParse<StockStatus>(text, true, out var status) ? status : StockStatus.Unknown;
    }

    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer) =>
        writer.WriteValue(value?.ToString());
}
