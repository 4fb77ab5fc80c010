/*
 * Reflection helpers: a process-wide cached list of the types in loaded Qualara assemblies,
 * lookups for private fields and attributes, name extraction from lambda expressions, and member
 * listings sorted by name. The method and property listings share GetMembers, which chooses
 * binding flags by whether the type is an interface and whether inherited members are wanted. The
 * expression helpers expect a member access body and fail with a cast exception on any other body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using Qualara.Core.Contract.Exceptions;
using Qualara.Core.Contract.Reflection;

namespace Qualara.Core.Reflection
{
    public static class ReflectionUtil
    {
        /// <summary>
        /// Types from all loaded Qualara assemblies are read once, on first use, and cached for
        /// the life of the process.
        /// </summary>
        private static readonly Lazy<List<Type>> LazyTypes = new(
            () => QualaraAssemblies.GetLoadedAssemblies().SelectMany(GetAssemblyTypes).ToList()
        );

        /// <summary>
        /// Any failure from GetTypes is rethrown as a plain Exception with a translated message.
        /// Because LazyTypes calls this from its factory, the default Lazy mode caches that
        /// exception and rethrows it on every later Types access.
        /// </summary>
        private static Type[] GetAssemblyTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTranslator.ToExceptionTranslatorString(ex));
            }
        }

        public static IReadOnlyCollection<Type> Types => LazyTypes.Value;

        /// <summary>
        /// Searches the type for a non-public instance field, then walks up its base class chain,
        /// and throws once the current type's base is object and nothing was found.
        /// </summary>
        public static FieldInfo GetPrivateField(this Type type, string fieldName)
        {
            FieldInfo field = type.GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic);
            if (field == null)
            {
                if (type.BaseType == typeof(object))
                {
                    throw new ArgumentException(fieldName + " field not found in type " + type.Name);
                }

                return GetPrivateField(type.BaseType, fieldName);
            }

            return field;
        }

        /// <summary>
        /// For () =&gt; obj.Count this returns "Count"; only the last member name is kept, without
        /// any path.
        /// </summary>
        public static string GetPropertyName<T>(Expression<Func<T>> expression)
        {
            return ((MemberExpression)expression.Body).Member.Name;
        }

        public static string GetPropertyName<T>(Expression<Func<T, object>> expression)
        {
            MemberExpression subExpr;
            // A lambda that returns a value type as object wraps the member access in a Convert
            // node, which is unwrapped here.
            if (expression.Body is UnaryExpression unaryExpression)
            {
                subExpr = (MemberExpression)unaryExpression.Operand;
            }
            else
            {
                subExpr = (MemberExpression)expression.Body;
            }

            if (subExpr == null)
            {
                throw new ArgumentException();
            }

            var stringBuilder = new StringBuilder(subExpr.Member.Name);
            // Walks outward and prepends each name, so x => x.Address.City gives "City" and then
            // "Address.City". The loop stops at the parameter, which is not a MemberExpression.
            while ((subExpr = subExpr.Expression as MemberExpression) != null)
            {
                stringBuilder.Insert(0, subExpr.Member.Name + ".");
            }
            return stringBuilder.ToString();
        }

        public static string GetPropertyName<TArg, T>(Expression<Func<TArg, T>> expression)
        {
            return expression.GetPropertyName();
        }

        public static bool HasAttribute<T>(this MemberInfo member) where T : Attribute
        {
            return member.GetCustomAttribute<T>() != null;
        }

        /// <summary>
        /// The inherit flag is passed to GetCustomAttributes, and when a predicate is given only
        /// matching attributes count.
        /// </summary>
        public static bool HasAttribute<T>(this Type type, bool inherit = false, Func<T, bool> predicate = null) where T : Attribute
        {
            var attributes = ((MemberInfo)type).GetCustomAttributes<T>(inherit);

            if (predicate != null)
            {
                attributes = attributes.Where(predicate);
            }

            return attributes.Any();
        }

        /// <summary>
        /// Dropping special-name methods removes property and event accessors and operators.
        /// </summary>
        public static List<MethodInfo> GetMethods(Type type, bool includeInherited = true)
        {
            return GetMembers(type, (t, bindingFlags) => t.GetMethods(bindingFlags), includeInherited)
                .Where(m => !m.IsSpecialName)
                .ToList();
        }

        public static List<PropertyInfo> GetProperties(Type type, bool includeInherited = true)
        {
            return GetMembers(type, (t, bindingFlags) => t.GetProperties(bindingFlags), includeInherited)
                .Where(p => !p.IsSpecialName)
                .ToList();
        }

        /// <summary>
        /// Lists the generic arguments recursively and depth first, then the open definition. For
        /// example, List&lt;Dictionary&lt;int, string&gt;&gt; gives int, string,
        /// Dictionary&lt;,&gt;, List&lt;&gt;, and a non-generic type gives only itself.
        /// </summary>
        public static IReadOnlyList<Type> GetComposingTypes(Type type)
        {
            var composingTypes = new List<Type>();

            if (type.IsGenericType)
            {
                foreach (Type genericArgument in type.GetGenericArguments())
                {
                    composingTypes.AddRange(GetComposingTypes(genericArgument));
                }

                Type genericTypeDefinition = type.GetGenericTypeDefinition();
                composingTypes.Add(genericTypeDefinition);
            }
            else
            {
                composingTypes.Add(type);
            }

            return composingTypes;
        }

        // https://stackoverflow.com/questions/358835/getproperties-to-return-all-properties-for-an-interface-inheritance-hierarchy
        // currently rather weird:
        // - private properties from interfaces are not returned
        // - inherited but not ovveriden properties from classes are returned
        private static IEnumerable<T> GetMembers<T>(Type type, Func<Type, BindingFlags, IEnumerable<T>> memberProvider, bool includeInherited = true) where T : MemberInfo
        {
            if (includeInherited)
            {
                // For an interface, members of every interface it inherits are gathered before its
                // own, then sorted by name, and same-named members from several interfaces are all
                // kept.
                if (type.IsInterface)
                {
                    return type.GetInterfaces()
                        .SelectMany(intrfce => memberProvider(intrfce, BindingFlags.Public | BindingFlags.Instance))
                        .Concat(memberProvider(type, BindingFlags.Public | BindingFlags.Instance))
                        .OrderBy(i => i.Name)
                        .ToArray();
                }
                else
                {
                    // For a class, public instance members declared on it and on its base classes
                    // are returned.
                    return memberProvider(type, BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy).OrderBy(i => i.Name);
                }
            }
            else
            {
                // DeclaredOnly limits the result to members the type declares itself.
                return memberProvider(type, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).OrderBy(i => i.Name);
            }
        }
    }
}
