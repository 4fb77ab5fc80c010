/*
 * Finds, once at type initialization, the open generic Enumerable.Any and Enumerable.Contains
 * overloads that take two parameters, so expression builders can close them over element types.
 */
using System.Linq;
using System.Reflection;

namespace Qualara.Core.Util
{
    internal static class ConstraintBuilderMethodInfos
    {
        public static readonly MethodInfo MiGenericAny;

        public static readonly MethodInfo MiGenericContains;

        static ConstraintBuilderMethodInfos()
        {
            var methodInfos = typeof(Enumerable).GetMethods(BindingFlags.Static | BindingFlags.Public);
            // Single throws during type initialization unless exactly one overload matches each
            // name and parameter count.
            MiGenericAny = methodInfos.Single(it => it.Name == "Any" && it.GetParameters().Length == 2);
            MiGenericContains = methodInfos.Single(it => it.Name == "Contains" && it.GetParameters().Length == 2);
        }
    }
}
