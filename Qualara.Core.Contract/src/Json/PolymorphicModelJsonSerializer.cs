/*
 * Writes and reads IPolymorphicModel objects as JSON objects that carry a modelType discriminator.
 * Serialize writes the discriminator first, then every non-ignored, non-null property from the
 * resolved object contract. Deserialize looks the discriminator up in the polymorphic registry and
 * falls back to the declared type when the property is absent or the lookup gives null. It then
 * obtains an instance from the app container and populates it from the same JObject.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.App;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Qualara.Core.Contract.Json;

internal class PolymorphicModelJsonSerializer : IJsonSerializer
{
    private const string ModelTypePropertyName = "modelType";

    private readonly IQualaraAppContainer _container;
    private readonly IPolymorphicModelRegistry _polymorphicModelRegistry;
    private readonly IModelTypeProvider _modelTypeProvider;

    public PolymorphicModelJsonSerializer(
        IQualaraAppContainer container,
        IPolymorphicModelRegistry polymorphicModelRegistry,
        IModelTypeProvider modelTypeProvider)
    {
        _container = container;
        _polymorphicModelRegistry = polymorphicModelRegistry;
        _modelTypeProvider = modelTypeProvider;
    }

    public Type Type => typeof(IPolymorphicModel);

    public JObject Serialize(JsonSerializer serializer, object obj)
    {
        var jObject = new JObject();
        var type = obj.GetType();

        jObject.Add(ModelTypePropertyName, _modelTypeProvider.GetModelType(type));

        // The cast requires an object contract; a type resolving to any other contract kind throws
        // here.
        var contract = (JsonObjectContract)serializer.ContractResolver.ResolveContract(type);
        foreach (var property in contract.Properties)
        {
            if (property.Ignored)
                continue;

            var value = property.ValueProvider!.GetValue(obj);
            // Null-valued properties are omitted, so on reading they keep whatever value the
            // container-built instance already has; FromObject uses the same serializer so nested
            // values go through the same converters.
            if (value != null)
                jObject.Add(property.PropertyName!, JToken.FromObject(value, serializer));
        }

        return jObject;
    }

    public object Deserialize(JsonSerializer serializer, JObject jObject, Type objectType)
    {
        var newType = GetTypeFromJson(jObject);
        if (newType is null)
        {
            newType = objectType;
        }
        else if (newType.IsGenericTypeDefinition)
        {
            // An open generic type cannot be instantiated, so a discriminator naming one is
            // rejected.
            throw new NotSupportedException($"Generic model type {newType!.Name}({objectType.Name}) cannot be deserialized");
        }

        var obj = Instantiate(jObject, newType!);
        // Populate fills the instance obtained from the container instead of letting Newtonsoft
        // construct one.
        using (var reader = jObject.CreateReader())
            serializer.Populate(reader, obj);

        return obj;
    }

    private object Instantiate(JObject jObject, Type type)
    {
        try
        {
            return _container.Resolve(type);
        }
        catch (Exception ex)
        {
            // The hint is added only when the discriminator is missing, because then the declared
            // type itself was resolved and that failed.
            var hasModelType = jObject.ContainsKey(ModelTypePropertyName);
            var message = "Error while deserializing JSON.";
            if (!hasModelType)
            {
                message += $" Property '{ModelTypePropertyName}' was not found.";
            }
            throw new JsonDeserializationException(message, ex)
            {
                JsonData = jObject.ToString()
            };
        }
    }

    private Type? GetTypeFromJson(JObject jObject)
    {
        var modelType = jObject[ModelTypePropertyName]?.Value<string>();
        return modelType == null ? null : _polymorphicModelRegistry.GetNotAbstractType(modelType);
    }
}
