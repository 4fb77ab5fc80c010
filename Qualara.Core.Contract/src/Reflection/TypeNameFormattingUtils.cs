using System.Text;

namespace Qualara.Core.Contract.Reflection;

public static class TypeNameFormattingUtils
{
    /// <summary>
    /// E.g. names ["Int32"] and "List`1" give "List&lt;Int32&gt;".
    /// </summary>
    public static string FormatGenericTypeCSharpLike(IReadOnlyList<string> underlyingModelNames, string genericTypeName) 
    {
        return FormatGenericType(underlyingModelNames, genericTypeName, "<", ", ", ">");
    }
    
    /// <summary>
    /// genericTypeName is cut at its backtick; without one the whole name is kept. If the arity
    /// after it cannot be parsed, the number of given names is used instead. underlyingModelNames
    /// must hold at least that many entries.
    /// </summary>
    public static string FormatGenericType(IReadOnlyList<string> underlyingModelNames, string genericTypeName, string argsStart, string argsSeparator, string argsEnd)
    {
        var backTickIndex = genericTypeName.IndexOf('`');
        var sb = new StringBuilder(backTickIndex < 0 ? genericTypeName : genericTypeName[..backTickIndex]);
        var underlyingModelsCountStr = genericTypeName[(backTickIndex + 1)..];
        if (!int.TryParse(underlyingModelsCountStr, out var underlyingModelsCount))
        {
            underlyingModelsCount = underlyingModelNames.Count;
        }
        if (underlyingModelsCount > 0)
        {
            sb.Append(argsStart);
            sb.Append(underlyingModelNames[0]);
            for (var i = 0; i < underlyingModelsCount - 1; i++)
            {
                sb.Append(argsSeparator);
                sb.Append(underlyingModelNames[i + 1]);
            }
            sb.Append(argsEnd);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Recurses into type arguments, e.g. Dictionary&lt;String, List&lt;Int32&gt;&gt;.
    /// </summary>
    public static string FormatType(this Type type)
    {
        if (type.IsGenericType)
        {
            return TypeNameFormattingUtils.FormatGenericTypeCSharpLike(type.GetGenericArguments().Select(TypeNameFormattingUtils.FormatType).ToList(), type.Name);
        }
        else
        {
            return type.Name;
        }
    }
}
