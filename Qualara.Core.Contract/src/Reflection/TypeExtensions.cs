/*
 * Reflection helpers for matching types against base types and generic definitions, and for
 * choosing which members JSON should see. GetInheritedTypes dispatches to an interface lookup, an
 * assignability check or IsInstanceOrSubtypeOfGeneric. For non-interface bases,
 * IsInstanceOrSubtypeOfGeneric walks the class chain with GetGenericBaseType.
 * GetJsonVisibleFieldsAndProperties gathers public instance fields and properties plus non-public
 * ones marked with JsonProperty. It then drops ignored members and properties without a getter. On
 * requests and model updates it also drops properties that lack any setter.
 */
using System.Reflection;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Newtonsoft.Json;

namespace Qualara.Core.Contract.Reflection;

public static class TypeExtensions
{
    public static IEnumerable<MethodInfo> GetInterfaceMethods(this Type interfaceType)
    {
        // Includes the interface itself alongside its inherited interfaces; property and event
        // accessors are excluded by IsSpecialName.
        return interfaceType.GetInterfaces().Union(new[] { interfaceType })
            .SelectMany(j => j.GetMethods())
            .Where(i => !i.IsSpecialName);
    }
        
    public static IEnumerable<Type> GetInheritedTypes(this Type baseType, IEnumerable<Type> inheritorCandidates)
    {
        if (!baseType.IsGenericType)
        {
            // For a non-generic interface, only types listing it among their interfaces match, so
            // the interface itself is excluded; for a class, assignability also accepts the class
            // itself.
            return baseType.IsInterface
                ? inheritorCandidates.Where(i => i.GetInterfaces().Contains(baseType))
                : inheritorCandidates.Where(baseType.IsAssignableFrom);
        }
            
        return inheritorCandidates.Where(i => i.IsInstanceOrSubtypeOfGeneric(baseType));
    }
        
    public static bool IsInstanceOrSubtypeOfGeneric(this Type subtype, Type expectedBaseGeneric)
    {
        if (expectedBaseGeneric.IsInterface)
        {
            // A generic subtype matches directly when it is, or closes, the expected interface;
            // for example, IList<int> matches IList<>.
            if (subtype.IsGenericType)
            {
                if (subtype.IsGenericTypeDefinition)
                {
                    if (subtype == expectedBaseGeneric)
                    {
                        return true;
                    }
                }
                else
                {
                    if (subtype.GetGenericTypeDefinition() == expectedBaseGeneric)
                    {
                        return true;
                    }
                }
            }

            // Otherwise an open definition matches any implemented closing of it, while a closed
            // or non-generic interface must be implemented exactly.
            return expectedBaseGeneric.IsGenericTypeDefinition
                ? subtype.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == expectedBaseGeneric)
                : subtype.GetInterfaces().Contains(expectedBaseGeneric); 
        }
            
        return subtype.GetGenericBaseType(expectedBaseGeneric) != null;
    }
        
    /// <summary>
    /// Walks the class chain only, never interfaces, and returns the first closed base that equals
    /// expectedBaseGeneric or whose definition does, or null.
    /// </summary>
    public static Type? GetGenericBaseType(this Type subtype, Type expectedBaseGeneric)
    {
        if (subtype == null)
        {
            return null;
        }

        var type = subtype;
            
        // Stops before object, so passing typeof(object) as the expected base never matches.
        while (type != null && type != typeof(object))
        {
            var currentTypeDefinition = type.IsGenericType ? type.GetGenericTypeDefinition() : type;
            // Example: for class B : A<int>, expecting A<> matches through the definition and
            // expecting A<int> matches through the closed type.
            if (expectedBaseGeneric == currentTypeDefinition || expectedBaseGeneric == type)
            {
                return type;
            }
                
            type = type.BaseType;
        }

        return null;
    }

    public static List<MemberInfo> GetJsonVisibleFieldsAndProperties(this Type type)
    {
        // Interfaces bring in their inherited interfaces because GetMembers on an interface omits
        // members of its bases, whereas a class already returns inherited public members.
        var types = type.IsInterface 
            ? type.GetInterfaces().Union(new [] { type }).ToList()
            : new List<Type>(1) { type };

        var members = types.SelectMany(i => i.GetMembers(BindingFlags.Public | BindingFlags.Instance))
            .Where(mi => mi.MemberType == MemberTypes.Field || mi.MemberType == MemberTypes.Property)
            .ToList();
        members.AddRange(types.SelectMany(i => i.GetMembers(BindingFlags.NonPublic | BindingFlags.Instance))
            .Where(mi => mi.MemberType == MemberTypes.Field || mi.MemberType == MemberTypes.Property)
            .Where(t => t.GetCustomAttributes(typeof(JsonPropertyAttribute)).Any()));
        
        var serializableFieldsAndProperties = new List<MemberInfo>();
        
        // Computed lazily on the first setterless property and reused for the rest of the loop.
        bool? isRequestOrModelUpdate = null;
        foreach (var member in members)
        {
            if (member.GetCustomAttributes<JsonIgnoreAttribute>(true).Any())
            {
                continue;
            }

            if (member is PropertyInfo property)
            {
                if (!property.HasGetter())
                {
                    continue;
                }

                // Read-only properties are dropped only for requests and model updates; other
                // types keep them for output.
                if (!property.HasSetterIncludingBaseTypes())
                {
                    var isCommandOrModelUpdate = isRequestOrModelUpdate ??= type.IsRequestOrModelUpdate();
                    if (isCommandOrModelUpdate)
                    {
                        continue;
                    }
                }
            }

            serializableFieldsAndProperties.Add(member);
        }
        return serializableFieldsAndProperties;
    }
    
    public static bool IsRequestOrModelUpdate(this Type type)
    {
        // This is an assignability test, so the interfaces themselves and any implementing type
        // count.
        return typeof(IRequest).IsAssignableFrom(type) || typeof(IModelUpdate).IsAssignableFrom(type);
    }

    private static bool HasGetter(this PropertyInfo property)
    {
        return property.GetGetMethod(true) != null;
    }

    private static bool HasSetter(this PropertyInfo property)
    {
        return property.GetSetMethod(true) != null;
    }
    
    /// <summary>
    /// An override that declares only a getter has no setter on its own PropertyInfo, so the
    /// property of the type that first declares it is checked for one; throws if it cannot be found there.
    /// </summary>
    private static bool HasSetterIncludingBaseTypes(this PropertyInfo property)
    {
        var hasSetter = HasSetter(property);
        
        // Example: Derived overrides Base.Name with only a getter, so its PropertyInfo has no
        // setter. Base.Name is then looked up, and its setter counts even if it is private.
        var declaringType = property.GetGetMethod(true)?.GetBaseDefinition().DeclaringType ?? property.DeclaringType;
        
        if (!hasSetter && declaringType != property.ReflectedType)
        {
            var baseProperty = declaringType?.GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance)
                ?? declaringType?.GetProperty(property.Name, BindingFlags.NonPublic | BindingFlags.Instance) 
                ?? throw new InvalidOperationException($"Property {property.Name} not found in base {property.DeclaringType}");
            
            hasSetter = HasSetter(baseProperty);
        }

        return hasSetter;
    }
}
