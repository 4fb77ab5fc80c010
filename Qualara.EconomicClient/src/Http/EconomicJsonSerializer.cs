/*
 * Converts objects to and from compact JSON with camel-cased property names, leaving out
 * null-valued properties when writing.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Qualara.EconomicClient.Http;

public class EconomicJsonSerializer
{
    public static T? DeserializeJson<T>(string json)
    {
        return JsonConvert.DeserializeObject<T>(json, GetJsonSerializerSettings());
    }

    public static string SerializeToJson(object obj)
    {
        return JsonConvert.SerializeObject(obj, Formatting.None, GetJsonSerializerSettings());
    }

    /// <summary>
    /// Builds a fresh settings object on every call, so each conversion gets its own contract
    /// resolver instance.
    /// </summary>
    private static JsonSerializerSettings GetJsonSerializerSettings()
    {
        return new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore
        };
    }
}
