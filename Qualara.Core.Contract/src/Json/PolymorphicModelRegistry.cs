/*
 * Scans the loaded Qualara assemblies once, during construction, to map modelType names to
 * concrete types for polymorphic JSON. Candidates are IPolymorphicModel implementations plus the
 * return types of API service interface methods, with Task<T> unwrapped to T. In server mode it
 * records the non-abstract inheritors of each candidate and of each polymorphic interface a
 * candidate implements, and only those inheritors get names. In client mode every candidate is
 * named. Name clashes abort construction with one NotSupportedException, and C#-specific attribute
 * names are added afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Exceptions;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Extensions.Polyfills;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Reflection;

namespace Qualara.Core.Contract.Json;

internal class PolymorphicModelRegistry : IPolymorphicModelRegistry
{
    private readonly Dictionary<string, Type> _nameToTypeMap;
    private readonly HashSet<Type> _polymorphicModels;
    private readonly Dictionary<Type, List<Type>> _baseTypeToNotAbstractInheritorsMap;
    private readonly ILog _log;
    /// <summary>
    /// Fixed at construction; it decides whether the inheritor map is built and what GetTypes
    /// returns.
    /// </summary>
    private readonly bool _isServer;

    public PolymorphicModelRegistry(
        PolymorphicModelRegistrySettings settings,
        ILog<PolymorphicModelRegistry> log)
    {
        _isServer = settings.IsServer;
        _log = log;
        // A failing assembly scan is logged and rethrown by GetAssemblyTypes, so the whole
        // constructor fails.
        var qualaraTypes = QualaraAssemblies.GetLoadedAssemblies()
            .SelectMany(GetAssemblyTypes)
            .ToList()!;

        var polymorphicModels = qualaraTypes
            .Where(i => typeof(IPolymorphicModel).IsAssignableFrom(i))
            .ToHashSet();
        // Service return types join the set even when they do not implement IPolymorphicModel.
        polymorphicModels.AddRange(GetResponseSpecializations(qualaraTypes));
        polymorphicModels = polymorphicModels.OrderBy(i => i.FullName).ToHashSet();
        _polymorphicModels = polymorphicModels;

        _baseTypeToNotAbstractInheritorsMap = new();
        IEnumerable<Type> namedTypes = polymorphicModels;
        // Only server mode fills the inheritor map, so in client mode GetBaseTypes is empty and
        // GetNotAbstractInheritors finds no entry.
        if (_isServer)
        {
            foreach (var polymorphicModel in polymorphicModels)
            {
                AddNotAbstractInheritors(polymorphicModel, polymorphicModels);
                foreach (var interfaceType in polymorphicModel.GetInterfaces())
                {
                    if (typeof(IPolymorphicModel).IsAssignableFrom(interfaceType) &&
                        !_baseTypeToNotAbstractInheritorsMap.ContainsKey(interfaceType))
                    {
                        // An interface is computed once, on the first candidate that implements
                        // it; if it produced no entry, the ContainsKey check lets it be computed
                        // again for later candidates.
                        AddNotAbstractInheritors(interfaceType, polymorphicModels);
                    }
                }
            }

            // In server mode only types that are a non-abstract inheritor of some recorded base
            // get a name; a candidate that inherits from no other candidate stays unnamed.
            namedTypes = _baseTypeToNotAbstractInheritorsMap.SelectMany(i => i.Value).Distinct();
        }
        _nameToTypeMap = new Dictionary<string, Type>();
        var customNamings = new List<(string GenerateAsName, Type Type)>();
        var failedCustomNamings = new List<(string TypeName, string ExistingTypeName)>();
        var failedQualaraTypeNamings = new List<(string TypeName, string ExistingTypeName)>();
        foreach (var type in namedTypes)
        {
            try
            {
                // Dictionary.Add throws ArgumentException on a duplicate key; the custom name is
                // collected only when this Add succeeds.
                _nameToTypeMap.Add(type.FormatType(), type);
                var customName = type
                    .GetCustomAttributes<PublicModelAttribute>()
                    .FirstOrDefault(i =>
                        i.ApiClient.HasEnumFlag(ApiClient.CSharp) &&
                        i.GenerateAsType != null)
                    ?.GenerateAsType;

                if (customName != null)
                {
                    customNamings.Add((customName, type));
                }
            }
            catch (ArgumentException)
            {
                // The clash is classified by namespace: a shared namespace is reported as one type
                // loaded through two assemblies, and different namespaces are reported as distinct
                // types sharing a name.
                var existingType = _nameToTypeMap[type.FormatType()];
                (type.Namespace == existingType.Namespace ? failedQualaraTypeNamings : failedCustomNamings)
                    .Add((type.AssemblyQualifiedName!, existingType.AssemblyQualifiedName!));
            }
        }

        var errorSb = new StringBuilder();
        if (failedCustomNamings.Any())
        {
            errorSb.AppendLine("Different polymorphic types have same name:");
            errorSb.AppendLine(string.Join(Environment.NewLine, failedCustomNamings.Select(it => $"{it.TypeName} and {it.ExistingTypeName}")));
        }
        if (failedQualaraTypeNamings.Any())
        {
            errorSb.AppendLine("Same polymorphic type added twice through different assemblies:");
            errorSb.AppendLine(string.Join(Environment.NewLine, failedQualaraTypeNamings.Select(it => $"{it.TypeName} and {it.ExistingTypeName}")));
        }
        // All clashes of both kinds are collected before throwing, so a single exception lists
        // every conflict.
        if (errorSb.Length != 0)
        {
            throw new NotSupportedException(errorSb.ToString());
        }

        // Indexer assignment replaces any existing entry, so a custom name can take over a
        // formatted name, and a later custom name wins over an earlier one; these names are not
        // part of the clash check above.
        foreach (var (generateAsName, type) in customNamings)
        {
            _nameToTypeMap[generateAsName] = type;
        }
    }

    /// <summary>
    /// A service interface is recognised by ApiServiceAttribute or by either client-name suffix;
    /// the result is the distinct set of its methods' return types.
    /// </summary>
    private static IEnumerable<Type> GetResponseSpecializations(IList<Type> qualaraTypes) =>
        qualaraTypes
            .Where(t => t.IsInterface && 
                        (t.GetCustomAttribute<ApiServiceAttribute>() != null 
                         || t.Name.EndsWith("ApiServiceClient")
                         || t.Name.EndsWith("ApiServiceAsyncClient")))
            .SelectMany(serviceType => serviceType.GetInterfaceMethods())
            .Select(methodInfo => methodInfo.ReturnType)
            .Select(type =>
            {
                // A Task<T> return contributes T, so an async method returning Task<Foo> adds Foo
                // itself.
                if (type.IsInstanceOrSubtypeOfGeneric(typeof(Task<>)))
                {
                    return type.GenericTypeArguments.First();
                }
                return type;
            })
            .Distinct()
            .ToList();

    /// <summary>
    /// An entry is stored only when at least one non-abstract inheritor other than the type itself
    /// exists, so leaf types never become keys.
    /// </summary>
    private void AddNotAbstractInheritors(Type type, ICollection<Type> polymorphicModels)
    {
        var inheritors = type
            .GetInheritedTypes(polymorphicModels)
            .Where(i => !i.IsAbstract)
            .Where(i => i != type)
            .ToList();
        if (inheritors.Any())
        {
            _baseTypeToNotAbstractInheritorsMap[type] = inheritors;
        }
    }

    /// <summary>
    /// Returns the assembly's types or logs the translated exception and rethrows it unchanged.
    /// </summary>
    private Type?[] GetAssemblyTypes(Assembly assembly)
    {
        try
        {
            return assembly.GetTypes();
        }
        catch (Exception ex)
        {
            _log.Error(ExceptionTranslator.ToString(ex));
            throw;
        }
    }

    /// <summary>
    /// Accepts either a formatted type name or a custom C# name registered in the constructor.
    /// </summary>
    public Type? GetNotAbstractType(string modelType) =>
        _nameToTypeMap.GetOrDefault(modelType);

    /// <summary>
    /// Client mode returns every candidate; server mode returns each recorded base together with
    /// its non-abstract inheritors, deduplicated by the set.
    /// </summary>
    public ICollection<Type> GetTypes()
    {
        if(!_isServer)
        {
            return _polymorphicModels;
        }

        var sourceTypes = new HashSet<Type>();
        foreach (var kvp in _baseTypeToNotAbstractInheritorsMap)
        {
            sourceTypes.Add(kvp.Key);
            sourceTypes.AddRange(kvp.Value);
        }
        return sourceTypes;
    }

    public IReadOnlyList<Type> GetBaseTypes() => _baseTypeToNotAbstractInheritorsMap.Keys.ToList();

    public IReadOnlyList<Type>? GetNotAbstractInheritors(Type polymorphicType) =>
        _baseTypeToNotAbstractInheritorsMap.GetOrDefault(polymorphicType);
}
