/*
 * Builds Newtonsoft settings for the application's JSON and wraps serialize, deserialize and
 * pretty-print calls around them. Each Serialize or Deserialize call gets fresh settings from
 * CreateSettings. CreateSettings picks a contract resolver from SerializeJsonSettings. For every
 * known resolver setting it then adds the injected custom converter, an ISO date converter, loop
 * ignoring and DateTimeOffset date parsing. ApplySettings applies the same converters and options
 * to settings the caller already owns, optionally with the Api resolver.
 */
using System;
using System.Globalization;
using Qualara.Core.Contract.Api.Attributes;
using ExhaustiveMatching;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Qualara.Core.Contract.Json;

public class JsonService : IJsonService
{
    /// <summary>
    /// Writes three fractional-second digits and a "+hh:mm" offset, so any precision finer than
    /// milliseconds is lost on output.
    /// </summary>
    public const string ExtendedDateTimeIsoFormat = "yyyy-MM-ddTHH:mm:ss.fffzzz";

    private readonly CustomConverter _customConverter;

    public IContractResolver ContractResolver { get; } = new ApiContractResolver();

    public JsonService(CustomConverter customConverter) =>
        _customConverter = customConverter;

    public string Prettify(string json) =>
        JToken.Parse(json).ToString(Formatting.Indented);

    public T? DeserializeNullable<T>(string data)
    {
        var settings = CreateSettings();
        return JsonConvert.DeserializeObject<T>(data, settings);
    }

    /// <summary>
    /// Turns a null result, such as the JSON literal null, into an exception naming the requested
    /// type.
    /// </summary>
    public T Deserialize<T>(string data) =>
        DeserializeNullable<T>(data)
        ?? throw new InvalidOperationException($"Json deserialization of {typeof(T).Name} returned null");

    public string Serialize<T>(T obj, SerializeJsonSettings? settings = null)
    {
        var jsonSerializerSettings = CreateSettings(settings);
        return JsonConvert.SerializeObject(obj, jsonSerializerSettings);
    }

    /// <summary>
    /// Being virtual, an override here also changes the behaviour of Serialize and
    /// DeserializeNullable, since both build their settings through this method.
    /// </summary>
    public virtual JsonSerializerSettings CreateSettings(SerializeJsonSettings? settings = null)
    {
        var jsonSettings = settings ?? SerializeJsonSettings.Default;
        var jsonSerializerSettings = new JsonSerializerSettings();
        switch (jsonSettings.ContractResolverSetting)
        {
            case JsonContractResolver.Api:
                jsonSerializerSettings.ContractResolver = ContractResolver;
                // C# forbids implicit fall-through, so goto case continues into the shared Default
                // branch once a resolver is chosen; Default alone leaves the resolver unset, so
                // Newtonsoft's built-in resolver applies.
                goto case JsonContractResolver.Default;

            case JsonContractResolver.SerializeExcludingDomainEntityAndCollection:
                jsonSerializerSettings.ContractResolver = ExcludeDomainEntityAndCollectionResolver;
                goto case JsonContractResolver.Default;

            case JsonContractResolver.Default:
                // Newtonsoft uses the first converter in the list whose CanConvert accepts a type,
                // so the custom converter takes precedence over the date and enum converters added
                // after it.
                jsonSerializerSettings.Converters.Add(_customConverter);
                jsonSerializerSettings.Converters.Add(GetDateTimeSettings());
                if (jsonSettings.SerializeEnumAsString)
                    jsonSerializerSettings.Converters.Add(new StringEnumConverter());
                jsonSerializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
                // Date-like strings read into untyped tokens such as JObject become
                // DateTimeOffset, keeping their original offset.
                jsonSerializerSettings.DateParseHandling = DateParseHandling.DateTimeOffset;
                break;

            default:
                // Any resolver setting not handled above throws instead of returning half-built
                // settings.
                throw ExhaustiveMatch.Failed(jsonSettings.ContractResolverSetting);
        }

        return jsonSerializerSettings;
    }

    public static IsoDateTimeConverter GetDateTimeSettings() =>
        new()
        {
            Culture = CultureInfo.InvariantCulture,
            DateTimeFormat = ExtendedDateTimeIsoFormat,
            DateTimeStyles = DateTimeStyles.None
        };

    /// <summary>
    /// One instance is shared by every JsonService, unlike the per-instance Api resolver.
    /// </summary>
    private static readonly ExcludeDomainEntityAndCollectionContractResolver ExcludeDomainEntityAndCollectionResolver =
        new();

    /// <summary>
    /// Mutates the given settings in place; it adds the same converters and options as the Default
    /// branch but never adds a StringEnumConverter.
    /// </summary>
    public void ApplySettings(JsonSerializerSettings jsonSerializerSettings, bool setContractResolver = true)
    {
        if (setContractResolver)
        {
            jsonSerializerSettings.ContractResolver = ContractResolver;
        }
        jsonSerializerSettings.Converters.Add(_customConverter);
        jsonSerializerSettings.Converters.Add(GetDateTimeSettings());
        jsonSerializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
        jsonSerializerSettings.DateParseHandling = DateParseHandling.DateTimeOffset;
    }
}
