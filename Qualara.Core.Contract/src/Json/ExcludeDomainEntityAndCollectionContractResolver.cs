using Newtonsoft.Json.Serialization;
using System.Collections;
using System.Reflection;

namespace Qualara.Core.Contract.Json;

public class ExcludeDomainEntityAndCollectionContractResolver : DefaultContractResolver
{
    /// <summary>
    /// Excludes fields, properties that are neither primitive nor class, collections and entities.
    /// In other words only properties of primitives, enums, strings, decimals and classes other than entities and collections are serialized
    /// </summary>
    protected override List<MemberInfo> GetSerializableMembers(Type objectType)
    {
        //we don't care whether a property has a getter or a setter

        return base.GetSerializableMembers(objectType)
            .Where(m =>
            {
                // Fields are always excluded; only properties are considered.
                if (m is PropertyInfo property)
                {
                    // Nullable wrappers of primitives, enums, strings or decimals are kept, e.g.
                    // int? or an enum?.
                    if (!IsPrimitive(property.PropertyType) &&
                        !(property.PropertyType is { IsGenericType: true, GenericTypeArguments.Length: > 0 } &&
                          property.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>) &&
                          IsPrimitive(property.PropertyType.GenericTypeArguments.First())))
                    {
                        // Other types must be classes that are neither enumerable nor domain
                        // entities, so structs such as DateTime are excluded too.
                        return property.PropertyType.IsClass
                               && !typeof(IEnumerable).IsAssignableFrom(property.PropertyType)
                               && !typeof(IDomainEntity).IsAssignableFrom(property.PropertyType);
                    }

                    return true;
                }

                return false;
            }).ToList();
    }

    private static bool IsPrimitive(Type propertyType)
    {
        return propertyType.IsPrimitive ||
               propertyType.IsEnum ||
               propertyType == typeof(string) ||
               propertyType == typeof(decimal);
    }
}
