/*
 * Decides whether a compiled expression may run by walking each syntax tree of the compilation and
 * binding every simple name and object creation through the semantic model. The first symbol that
 * is dynamic or falls under a denied namespace or type stops the walk, and IsSafe returns false
 * with a reason naming that symbol. Otherwise it returns true with a null reason.
 */
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Qualara.SyncTool.CSharpExpressions;

/// <summary>
/// An expression is safe when it only computes: it may not reach files, the network, processes,
/// reflection, threads or the environment. Only the expression's own code (ResolveExpression) is checked.
/// </summary>
public static class CSharpExpressionSafety
{
    /// <summary>
    /// Each entry also covers its sub-namespaces, so "Microsoft" denies every Microsoft.*
    /// namespace.
    /// </summary>
    private static readonly string[] DeniedNamespaces =
    {
        "System.IO", "System.Net", "System.Diagnostics", "System.Reflection", "System.Runtime", "System.Threading",
        "System.Security", "System.Resources", "System.Data.Common", "Microsoft",
    };

    private static readonly string[] DeniedTypes =
    {
        "System.Environment", "System.AppDomain", "System.AppContext", "System.Activator", "System.GC", "System.Console", "System.Type",
    };

    public static bool IsSafe(Compilation compilation, out string? reason)
    {
        foreach (var tree in compilation.SyntaxTrees)
        {
            var model = compilation.GetSemanticModel(tree);
            // Only the expression is checked, not the helpers of the class around it.
            var root = tree.GetRoot().DescendantNodes().OfType<MethodDeclarationSyntax>()
                .FirstOrDefault(it => it.Identifier.Text == "ResolveExpression") ?? tree.GetRoot();
            foreach (var node in root.DescendantNodes())
            {
                var symbol = node switch
                {
                    SimpleNameSyntax name => model.GetSymbolInfo(name).Symbol,
                    ObjectCreationExpressionSyntax creation => model.GetSymbolInfo(creation).Symbol,
                    _ => null,
                };
                if (symbol is null)
                {
                    continue;
                }
                if (symbol is IDynamicTypeSymbol)
                {
                    reason = "'dynamic' is not allowed in an expression.";
                    return false;
                }
                // A member is judged by its containing type, so a call to Console.WriteLine is
                // caught through System.Console.
                var type = symbol as INamedTypeSymbol ?? symbol.ContainingType;
                var typeName = type?.OriginalDefinition.ToDisplayString();
                var ns = (symbol as INamespaceSymbol ?? type?.ContainingNamespace ?? symbol.ContainingNamespace)?.ToDisplayString() ?? "";
                // The added dot makes System.IO match System.IO.Compression but not a namespace
                // such as System.IOx. Types are compared by their original definition, so every
                // constructed form of a generic type matches its one entry.
                if (DeniedNamespaces.Any(it => ns == it || ns.StartsWith(it + ".")) || (typeName != null && DeniedTypes.Contains(typeName)))
                {
                    reason = $"'{symbol.ToDisplayString()}' is not allowed in an expression.";
                    return false;
                }
            }
        }

        reason = null;
        return true;
    }
}
