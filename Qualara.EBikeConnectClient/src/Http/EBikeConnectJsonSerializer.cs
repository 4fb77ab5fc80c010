/*
 * Wraps Newtonsoft.Json with one shared setup. Property names are camelCase unless a JsonProperty
 * attribute names them, enums are written as strings, and null members are left out when writing.
 * A fresh settings object is built on each call.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using JsonConverter = Newtonsoft.Json.JsonConverter;

namespace Qualara.EBikeConnectClient.Http;

public class EBikeConnectJsonSerializer
{
    private static JsonSerializerSettings GetJsonSerializerSettings() => new()
    {
        NullValueHandling = NullValueHandling.Ignore,
        DefaultValueHandling = DefaultValueHandling.Include,
        ContractResolver = new CamelCasePropertyNamesContractResolver(),
        Converters =
        {
            new Newtonsoft.Json.Converters.StringEnumConverter()
        },
    };

    public static T? Deserialize<T>(string json) =>
        JsonConvert.DeserializeObject<T>(json, GetJsonSerializerSettings());

    /// <summary>
    /// Serializes by the runtime type, so the members of a derived request class are written even
    /// though the parameter is typed object.
    /// </summary>
    public static string Serialize(object obj) =>
        JsonConvert.SerializeObject(obj, obj.GetType(), GetJsonSerializerSettings());
}
