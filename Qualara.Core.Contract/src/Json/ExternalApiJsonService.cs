/*
 * Subclasses fix the JsonSerializerSettings once, and Serialize and Deserialize then pass every
 * call through JsonConvert with those settings.
 */
using Newtonsoft.Json;

namespace Qualara.Core.Contract.Json;

public abstract class ExternalApiJsonService
{
    private readonly JsonSerializerSettings _serializerSettings;

    protected ExternalApiJsonService(JsonSerializerSettings serializerSettings)
    {
        _serializerSettings = serializerSettings;
    }

    public string Serialize(object value)
    {
        return JsonConvert.SerializeObject(value, _serializerSettings);
    }

    public T Deserialize<T>(string data)
    {
        // A JSON null input yields null despite the non-null return type.
        return JsonConvert.DeserializeObject<T>(data, _serializerSettings)!;
    }
}
