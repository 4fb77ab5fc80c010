/*
 * JSON contracts built on Newtonsoft.Json: IJsonService serializes, deserializes and builds
 * settings, IJsonSerializer handles one type through a JObject, and the model type provider and
 * polymorphic registry map types to and from model type names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Qualara.Core.Contract.Json;

public interface IJsonService
{
    string Serialize<T>(T obj, SerializeJsonSettings? settings = null);

    T Deserialize<T>(string data);

    /// <summary>
    /// Its nullable return type marks that callers must handle a null result.
    /// </summary>
    T? DeserializeNullable<T>(string data);

    JsonSerializerSettings CreateSettings(SerializeJsonSettings? settings = null);

    string Prettify(string json);

    /// <summary>
    /// setContractResolver lets a caller keep its own contract resolver by passing false.
    /// </summary>
    void ApplySettings(JsonSerializerSettings jsonSerializerSettings, bool setContractResolver = true);
}

/// <summary>
/// Writes and reads the values of one type (or of one generic type definition) for CustomConverter.
/// </summary>
public interface IJsonSerializer
{
    Type Type { get; }

    JObject Serialize(JsonSerializer serializer, object obj);

    object Deserialize(JsonSerializer serializer, JObject jObject, Type objectType);
}

public interface IModelTypeProvider
{
    string GetModelType(Type type);
}

public interface IPolymorphicModelRegistry
{
    /// <summary>
    /// The return type is nullable, so an unknown model type name may give null.
    /// </summary>
    Type? GetNotAbstractType(string modelType);

    ICollection<Type> GetTypes();

    IReadOnlyList<Type> GetBaseTypes();

    IReadOnlyList<Type>? GetNotAbstractInheritors(Type polymorphicType);
}

/// <summary>
/// Default is 0, so an unset resolver choice is Default.
/// </summary>
public enum JsonContractResolver
{
    Default,
    Api,
    SerializeExcludingDomainEntityAndCollection
}
