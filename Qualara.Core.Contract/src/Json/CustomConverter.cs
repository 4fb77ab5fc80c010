/*
 * Routes Newtonsoft conversion to pluggable IJsonSerializer instances chosen by type. The
 * constructor builds a type-to-serializer map, and CanConvert, ReadJson and WriteJson all consult
 * it. Lookup tries the exact type first, then the open generic definition. Writing turns a value
 * into a token and lets the outer serializer emit it. Reading loads a JSON object and hands it to
 * the serializer for the requested type.
 */
using Qualara.Core.Contract.Api;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Qualara.Core.Contract.Json;

public class CustomConverter : JsonConverter
{
    private readonly Dictionary<Type, IJsonSerializer> _serializers = new();

    public CustomConverter(
        IJsonSerializer[] serializers, 
        IPolymorphicModelRegistry polymorphicModelRegistry)
    {
        // Each type from the polymorphic registry is first mapped to the serializer whose Type is
        // IPolymorphicModel; Add throws if the registry yields a type twice.
        var polymorphModelSerializer = serializers.FirstOrDefault(i => i.Type == typeof(IPolymorphicModel));
        if (polymorphModelSerializer != null)
        {
            foreach (var type in polymorphicModelRegistry.GetTypes())
            {
                _serializers.Add(type, polymorphModelSerializer);    
            }
        }
        // Runs after the polymorphic registrations, so an explicitly typed serializer overwrites
        // them through the indexer instead of throwing.
        foreach (var serializer in serializers)
        {
            _serializers[serializer.Type] = serializer;
        }
    }
    
    public override void WriteJson(JsonWriter writer, object? value, Newtonsoft.Json.JsonSerializer serializer)
    {
        var jToken = value == null ? null : GetSerializer(value.GetType()).Serialize(serializer, value);
        serializer.Serialize(writer, jToken);
    }

    public override object? ReadJson(JsonReader reader,
        Type objectType,
        object? existingValue, Newtonsoft.Json.JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Null)
        {
            return null;
        }
        var jObject = JObject.Load(reader);
        return GetSerializer(objectType).Deserialize(serializer, jObject, objectType);
    }

    private IJsonSerializer GetSerializer(Type objectType)
    {
        return GetSerializerOrDefault(objectType)!;
    }

    public override bool CanConvert(Type objectType)
    {
        return GetSerializerOrDefault(objectType) != null;
    }

    private IJsonSerializer? GetSerializerOrDefault(Type objectType)
    {
        if (_serializers.TryGetValue(objectType, out var result))
        {
            return result;
        }

        // For a closed type such as Foo<int> with no exact entry, a serializer registered for
        // Foo<> is used.
        if (objectType.IsGenericType && _serializers.TryGetValue(objectType.GetGenericTypeDefinition(), out result))
        {
            return result;
        }
        
        return null;
    }
}
