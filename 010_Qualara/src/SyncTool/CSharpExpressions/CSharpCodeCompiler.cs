/*
 * Turns a user-written C# expression into a running method: the expression is pasted into a
 * template class, compiled with Roslyn into an in-memory assembly and loaded into the default load
 * context, then its ResolveExpression method is invoked on an instance built around the current
 * row. Execution runs from a typed ExecuteCSharpCode overload through Execute, GetCompiledClass
 * and GetCompiledAssembly, which calls BuildSource and CreateCompilation. Loaded assemblies and
 * compile failures are kept in static concurrent dictionaries keyed by expression text plus target
 * type name. The validation helpers compile the same template against the candidate types without
 * loading anything. When RequireSafeExpressions is set, CSharpExpressionSafety is applied after
 * each successful emit, both here and in validation.
 */
using System.Collections.Concurrent;
using System.Data;
using System.Reflection;
using System.Runtime.Loader;
using Qualara.Core.Contract.Extensions;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Emit;

namespace Qualara.SyncTool.CSharpExpressions;

/// <summary>
/// Compiles the import's column expressions with Roslyn, caches the results and runs them against a row.
/// </summary>
public class CSharpCodeCompiler
{
    /// <summary>
    /// BuildSource fills the {expression} and {expressiontype} placeholders by plain text
    /// replacement. The generated class must keep its namespace, its name, the constructor taking
    /// an IDataRecord and a public ResolveExpression, because Execute and GetCompiledClass find
    /// them by reflection.
    /// </summary>
    internal const string AssemblyTemplate =
    """



    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using Qualara.SyncTool.Sync.Extensions;
    using System.Data;
    using Qualara.SyncTool.Common;



    namespace Qualara.SyncTool.CSharpExpressions
    {

    public class ExpressionClass
    {
    	public IDataRecord Reader;

    	public string GetStringOrNull(string columnName)
    	{
    		return Reader.GetStringOrNull(Known(columnName));
    	}


    	public string GetStringOrDefault(string columnName)
    	{
    		return Reader.GetStringOrDefault(Known(columnName));
    	}


    	public int? GetIntOrNull(string columnName)
    	{
    		return Reader.GetIntOrNull(Known(columnName));
    	}

    	public bool? GetBooleanOrNull(string columnName)
    	{
    		return Reader.GetBooleanOrNull(Known(columnName));
    	}

    	public bool GetBooleanOrDefault(string columnName, bool defaultValue = false)
    	{
    		return Reader.GetBooleanOrDefault(Known(columnName), defaultValue);
    	}

    	public int GetIntOrDefault(string columnName)
    	{
    		return Reader.GetIntOrDefault(Known(columnName));
    	}

    	public decimal GetDecimalOrDefault(string columnName, decimal? defaultDecimal = null)
    	{
    		return Reader.GetDecimalOrDefault(Known(columnName), defaultDecimal);
    	}

    	public decimal? GetDecimalOrNull(string columnName, int? roundToDecimalCount = null)
    	{
    		return Reader.GetDecimalOrNull(Known(columnName), roundToDecimalCount);
    	}


    	public DateTime GetDateTimeOrDefault(string columnName)
    	{
    		return Reader.GetDateTimeOrDefault(Known(columnName));
    	}

    	public DateTimeOffset GetDateTimeOffsetOrDefault(string columnName)
    	{
    		return Reader.GetDateTimeOffsetOrDefault(Known(columnName));
    	}

    	public DateTime? GetDateTimeOrNull(string columnName)
    	{
    		return Reader.GetDateTimeOrNull(Known(columnName));
    	}

    	public int GetIntValue(string columnName)
    	{
    		return Reader.GetIntValue(Known(columnName));
    	}

    	// An expression reads the import's columns (the destination names), not the file's: a name that is neither
    	// is always empty, which silently turns every row into nothing. Say it, once per run.
    	private string Known(string columnName)
    	{
    		for (var index = 0; index < Reader.FieldCount; index++)
    		{
    			if (string.Equals(Reader.GetName(index), columnName, StringComparison.OrdinalIgnoreCase))
    				return columnName;
    		}
    		OleDbDataReaderExtensions.ModelController.Value?.Model?.AddWarningOnce("expression-column|" + columnName,
    			"An expression reads column '" + columnName + "', which this import doesn't have: expressions read the import's columns (map the file's column to one first), so it is always empty.");
    		return columnName;
    	}

    	public decimal ToDecimal(string value)
    	{
    		if (value == null)
    			return 0.0M;

    		try
    		{
    			return value.GetDecimalOrNull() ?? 0.0M;
    		}
    		catch (Exception)
    		{
    			return 0.0M;
    		}
    	}

    	// The same call has to work in a decimal column's transform, where `value` is already a decimal?:
    	// without this overload, "ToDecimal(value) / …" only compiles for a string column.
    	public decimal ToDecimal(decimal? value)
    	{
    		return value ?? 0.0M;
    	}

    	// Capitalises the first letter of every word. Culture-invariant on purpose: an import must not produce
    	// different text because the service happens to run under a different locale. TextInfo.ToTitleCase
    	// leaves an all-upper-case word alone (it reads as an acronym), so lower-case first when the source is
    	// shouting: ToTitleCase(value.ToLower()).
    	public string ToTitleCase(string value)
    	{
    		if (string.IsNullOrEmpty(value))
    			return value;

    		return System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase(value);
    	}

    	public int ToInt(string value)
    	{
    		if (value == null)
    			return 0;

    		try
    		{
    			return int.Parse(value);
    		}
    		catch (Exception)
    		{
    			return 0;
    		}
    	}

    	public ExpressionClass(IDataRecord reader)
    	{
    		Reader = reader;
    	}

        public {expressiontype} ResolveExpression({expressiontype} value)
    	{
    		{expression}
    	}
    }

    }


    """;

    /// <summary>
    /// These must match the namespace, class and method names in AssemblyTemplate; if they drift
    /// apart, every expression fails with a "was not found" error instead of running.
    /// </summary>
    private const string ExpressionClassName = "Qualara.SyncTool.CSharpExpressions.ExpressionClass";
    private const string ResolveExpressionMethodName = "ResolveExpression";

    // Compiled expressions and compile errors are cached per expression text and target type.
    private static readonly ConcurrentDictionary<string, Assembly> CompiledAssemblyCache = new();
    /// <summary>
    /// Holds both compile errors and safety rejections. A bad expression is therefore compiled once
    /// rather than once per row. This class never removes entries, so the cached message stays
    /// until the expression text changes the key.
    /// </summary>
    private static readonly ConcurrentDictionary<string, string> CompileErrorCache = new();
    /// <summary>
    /// The order matters: validation and GetFirstCompilingValueType stop at the first type that
    /// compiles. For example, `1 + 2` fails as string (int doesn't convert to string) and then
    /// compiles as decimal?, so decimal? is reported.
    /// </summary>
    private static readonly string[] ValidationExpressionTypes = { "string", "decimal?", "int?", "DateTime?", "bool?" };
    /// <summary>
    /// Filled on the first GetMetadataReferences call and reused after that, so assemblies loaded
    /// later are never referenced.
    /// </summary>
    private static List<MetadataReference>? _metadataReferences;

    /// <summary>
    /// True for import expressions: forbids anything but the row's own data. Off by default.
    /// </summary>
    public static bool RequireSafeExpressions { get; set; }

    /// <summary>
    /// The typed argument selects the template type name. That same argument reaches
    /// ResolveExpression as `value` and is returned unchanged whenever compiling or running fails;
    /// in those cases error is set.
    /// </summary>
    public static string? ExecuteCSharpCode(string cSharpSource, IDataRecord reader, string? stringValue, out string? error)
        => Execute(cSharpSource, "string", reader, stringValue, out error);

    public static decimal? ExecuteCSharpCode(string cSharpSource, IDataRecord reader, decimal? decimalValue, out string? error)
        => Execute(cSharpSource, "decimal?", reader, decimalValue, out error);

    public static int? ExecuteCSharpCode(string cSharpSource, IDataRecord reader, int? intValue, out string? error)
        => Execute(cSharpSource, "int?", reader, intValue, out error);

    public static bool? ExecuteCSharpCode(string cSharpSource, IDataRecord reader, bool? boolValue, out string? error)
        => Execute(cSharpSource, "bool?", reader, boolValue, out error);

    public static DateTime? ExecuteCSharpCode(string cSharpSource, IDataRecord reader, DateTime? dateTimeValue, out string? error)
        => Execute(cSharpSource, "DateTime?", reader, dateTimeValue, out error);

    /// <summary>
    /// Never throws for a bad expression. Every failure, whether compile, lookup or runtime, hands
    /// back the input value with a message in error.
    /// </summary>
    private static T? Execute<T>(string cSharpSource, string expressionType, IDataRecord reader, T? value, out string? error)
    {
        var type = GetCompiledClass(cSharpSource, expressionType, out error);
        if (type is null)
            return value;

        var method = type.GetMethod(ResolveExpressionMethodName);
        if (method is null)
        {
            error = "ResolveExpression was not found on the compiled expression class.";
            return value;
        }

        try
        {
            // A fresh instance per call binds this row's reader into the template's Reader field,
            // which all the Get… helpers read from.
            var instance = Activator.CreateInstance(type, reader)!;
            var result = method.Invoke(instance, new object?[] { value });
            // A null result, such as an expression returning null for a decimal? column, becomes
            // default(T), which is null for the nullable and string types used by the overloads.
            return result is null ? default : (T)result;
        }
        catch (Exception ex)
        {
            // MethodInfo.Invoke wraps whatever the expression throws in a
            // TargetInvocationException. Unwrapping it reports the expression's own message rather
            // than the generic invocation text.
            error = (ex as System.Reflection.TargetInvocationException)?.InnerException?.Message ?? ex.Message;
            return value;
        }
    }

    private static Type? GetCompiledClass(string cSharpSource, string expressionType, out string? error)
    {
        var assembly = GetCompiledAssembly(cSharpSource, expressionType, out error);
        if (assembly is null)
            return null;

        var exprClass = assembly.GetType(ExpressionClassName);
        if (exprClass is null)
            error = "Qualara.SyncTool.CSharpExpressions.ExpressionClass was not found in the compiled expression assembly.";
        return exprClass;
    }

    private static Assembly? GetCompiledAssembly(string cSharpSource, string expressionType, out string? error)
    {
        // The target type is part of the key: the same text used for a string column and a
        // decimal? column yields two separate assemblies. For example, "value" becomes
        // "value_string" or "value_decimal?".
        var key = cSharpSource + "_" + expressionType;

        if (CompiledAssemblyCache.TryGetValue(key, out var cached))
        {
            error = null;
            return cached;
        }

        if (CompileErrorCache.TryGetValue(key, out var knownError))
        {
            error = knownError;
            return null;
        }

        // The prefix only shapes the generated assembly name; the source is the full template with
        // this expression and type.
        var compilation = CreateCompilation("QualaraSyncToolExpressions_", BuildSource(cSharpSource, expressionType));

        using var ms = new MemoryStream();
        // Emitting is what produces diagnostics; a failed emit is remembered in CompileErrorCache
        // so later rows return the same message immediately.
        var result = compilation.Emit(ms);
        if (!result.Success)
        {
            error = FormatDiagnostics(result.Diagnostics, Environment.NewLine);
            CompileErrorCache.TryAdd(key, error);
            return null;
        }

        // An unsafe expression is a definition error, not a per-row one: cache it as one.
        if (RequireSafeExpressions && !CSharpExpressionSafety.IsSafe(compilation, out var unsafeReason))
        {
            error = unsafeReason;
            CompileErrorCache.TryAdd(key, unsafeReason!);
            return null;
        }

        // Emit leaves the stream at its end, and LoadFromStream reads from the current position,
        // so it must be rewound first.
        ms.Seek(0, SeekOrigin.Begin);
        // The default context cannot unload, so each key's assembly stays loaded for the life of
        // the process; the cache keeps that to one load per key in normal use.
        var assembly = AssemblyLoadContext.Default.LoadFromStream(ms);

        error = null;
        CompiledAssemblyCache.TryAdd(key, assembly);
        return assembly;
    }

    /// <summary>
    /// Only parses, with no binding, so unknown names or type mismatches pass here and are caught
    /// by TryValidateExpression instead. Empty input counts as valid because BuildSource would
    /// otherwise produce "return ;".
    /// </summary>
    public static bool TryValidateSyntax(string expression, out string? error)
    {
        error = null;

        if (string.IsNullOrWhiteSpace(expression))
            return true;

        var tree = CSharpSyntaxTree.ParseText(BuildSource(expression, "string"));
        var diagnostics = tree.GetDiagnostics().Where(d => d.Severity == DiagnosticSeverity.Error).ToList();

        if (diagnostics.Count == 0)
            return true;

        error = FormatDiagnostics(diagnostics, "; ");
        return false;
    }

    public static bool TryValidateExpression(string expression, out string? error)
    {
        // Parse errors are reported directly — no need to pay for full Roslyn emits just to find the first
        // type that tolerates the expression.
        if (!TryValidateSyntax(expression, out error))
            return false;

        if (string.IsNullOrWhiteSpace(expression))
            return true;

        // The expression is valid if any target type compiles; otherwise one representative message is reported.
        var messages = new List<string>();
        // Up to five full emits happen before an expression is rejected, one per candidate type.
        foreach (var expressionType in ValidationExpressionTypes)
        {
            if (TryCompileQuiet(expression, expressionType, out var message))
                return true;

            messages.Add(message ?? string.Empty);
        }

        // Because the string attempt runs first, its message is normally the one reported.
        error = messages.Distinct().FirstOrDefault() ?? "Expression does not compile.";
        return false;
    }

    /// <summary>
    /// Compiles the expression and reports whether it passes the safety check. Null means the expression
    /// doesn't compile for any target type.
    /// </summary>
    public static bool? IsSafeExpression(string expression, out string? reason)
    {
        // Unlike the other paths, this runs the safety check whether RequireSafeExpressions is set
        // or not, and it caches nothing.
        reason = null;

        foreach (var expressionType in ValidationExpressionTypes)
        {
            var compilation = CreateCompilation("QualaraSyncToolExprSafety_", BuildSource(expression, expressionType));

            using var ms = new MemoryStream();
            // The emitted bytes are discarded; the emit only decides which type's compilation gets
            // the safety check.
            if (!compilation.Emit(ms).Success)
                continue;

            return CSharpExpressionSafety.IsSafe(compilation, out reason);
        }

        return null;
    }

    // An empty entry remembers that no target type compiles.
    private static readonly ConcurrentDictionary<string, string> FirstCompilingTypeCache = new(StringComparer.Ordinal);

    /// <summary>
    /// Returns null for blank text or when no candidate type compiles. The answer is cached by
    /// exact text, using an ordinal comparison.
    /// </summary>
    public static string? GetFirstCompilingValueType(string expression)
    {
        if (string.IsNullOrWhiteSpace(expression))
            return null;

        if (FirstCompilingTypeCache.TryGetValue(expression, out var cachedType))
            return cachedType.Length != 0 ? cachedType : null;

        // FirstOrDefault stops at the first type that compiles. Because TryCompileQuiet applies
        // the safety flag, the cached answer reflects RequireSafeExpressions as it stood on the
        // first call.
        var firstType = ValidationExpressionTypes.FirstOrDefault(t => TryCompileQuiet(expression, t, out _));
        // An empty string records "none compiles", so a failing expression isn't recompiled on
        // later calls.
        FirstCompilingTypeCache.TryAdd(expression, firstType ?? string.Empty);
        return firstType;
    }

    /// <summary>Compile with one target type; true, or false with the reason in error.</summary>
    private static bool TryCompileQuiet(string expression, string expressionType, out string? error)
    {
        // The assembly is never loaded: success or failure is judged from the emit alone.
        var compilation = CreateCompilation("QualaraSyncToolExprValidate_", BuildSource(expression, expressionType));

        using var ms = new MemoryStream();
        var result = compilation.Emit(ms);
        if (result.Success)
        {
            // Same policy as execution: what validation accepts must survive the import's compile too.
            if (RequireSafeExpressions && !CSharpExpressionSafety.IsSafe(compilation, out error))
                return false;

            error = null;
            return true;
        }

        error = FormatDiagnostics(result.Diagnostics, "; ");
        return false;
    }

    /// <summary>
    /// For example, `GetStringOrNull("Name")` becomes `return GetStringOrNull("Name");`, while a
    /// body such as `if (value == null) return "x"; return value;` is kept as written. A
    /// multi-statement body with no "return " gets wrapped and fails to compile.
    /// </summary>
    private static string BuildSource(string expression, string expressionType)
    {
        // If the expression already contains a return statement (or is multi-statement), emit it as-is.
        // Otherwise wrap it in "return …;" for the common single-expression form.
        var body = expression.Contains("return ")
            ? expression
            : "return " + expression + ";";

        return AssemblyTemplate
            .Replace("{expression}", body)
            .Replace("{expressiontype}", expressionType);
    }

    /// <summary>
    /// The GUID in "N" format (32 hex digits) gives every compilation a distinct assembly name,
    /// including repeated compiles of the same expression.
    /// </summary>
    private static CSharpCompilation CreateCompilation(string assemblyNamePrefix, string source) =>
        CSharpCompilation.Create(
            assemblyNamePrefix + Guid.NewGuid().ToString("N"),
            new[] { CSharpSyntaxTree.ParseText(source) },
            GetMetadataReferences(),
            new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary)
                .WithOptimizationLevel(OptimizationLevel.Release));

    /// <summary>
    /// Only errors are kept, so warnings never make an expression fail. Each entry looks like
    /// "CS0103: …", duplicates are dropped, and the separator is passed on to AsJoinedString.
    /// </summary>
    private static string FormatDiagnostics(IEnumerable<Diagnostic> diagnostics, string separator)
    {
        var errors = diagnostics
            .Where(d => d.Severity == DiagnosticSeverity.Error)
            .Select(d => d.Id + ": " + d.GetMessage());

        return errors.Distinct().AsJoinedString(separator: separator);
    }

    /// <summary>
    /// References every assembly loaded when first called. The template's Qualara usings only
    /// resolve if those assemblies are already loaded by then.
    /// </summary>
    private static List<MetadataReference> GetMetadataReferences()
    {
        if (_metadataReferences is not null)
            return _metadataReferences;

        var references = new List<MetadataReference>();

        foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            // Dynamic assemblies have no file to reference.
            if (assembly.IsDynamic)
                continue;

            var location = assembly.Location;
            // Assemblies loaded from a stream, such as the compiled expressions themselves, report
            // an empty Location and are skipped here.
            if (string.IsNullOrEmpty(location))
                continue;

            try
            {
                references.Add(MetadataReference.CreateFromFile(location));
            }
            catch
            {
                // Some assemblies (for example single-file host artifacts) don't expose a physical path.
                // Skipping them is harmless: ExpressionClass only imports standard namespaces and a couple of helper types.
            }
        }

        // From here on, every compilation reuses this list.
        _metadataReferences = references;
        return references;
    }
}
