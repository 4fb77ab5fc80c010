/*
 * Builds readable type names. Generic types are rendered with their arguments in angle brackets,
 * and nested generic arguments are handled recursively.
 */
using System.Collections.Generic;

namespace Qualara.Core.Extensions
{
    public static class TypeExtensions
    {
        public static string GetPrintName(this System.Type type)
        {
            if (type.IsGenericType)
            {
                var typeArguments = type.GetGenericArguments();
                var argumentNames = new List<string>();

                foreach (var typeArgument in typeArguments)
                {
                    var argumentName = typeArgument.GetPrintName();
                    argumentNames.Add(argumentName);
                }

                // For example, Dictionary<string, List<int>> prints as
                // Dictionary<String,List<Int32>>, because Name omits the namespace and the arity
                // suffix is cut.
                return $"{type.GetGenericTypeDefinition().GetNameWithoutGenericArity()}" +
                       $"<{string.Join(",", argumentNames)}>";
            }

            return type.Name;
        }

        private static string GetNameWithoutGenericArity(this System.Type type)
        {
            var name = type.Name;

            // Generic definitions have names ending in a backtick and arity, as in List`1.
            // Non-generic names have no backtick and are returned unchanged.
            var index = name.IndexOf('`');

            return index == -1
                ? name
                : name.Substring(0, index);
        }
    }
}
