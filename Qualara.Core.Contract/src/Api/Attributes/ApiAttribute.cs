using System;

#nullable enable

namespace Qualara.Core.Contract.Api.Attributes;

/// <summary>
/// Per-method authorization. Undefined leaves the decision to another level, which
/// IsAuthorizationDefined detects.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class ApiMethodAttribute: Attribute
{
    public BooleanOption RequiresAuthorization { get; set; }
    
    public bool IsAuthorizationDefined => RequiresAuthorization != BooleanOption.Undefined;
}

/// <summary>
/// Repeatable, so one method can carry different generation settings per ApiClient.
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public class ApiMethodGenerationAttribute: ApiAttribute
{
    public DocumentationDisplayKind DisplayInApiDocumentation { get; set; }
}

/// <summary>
/// Services require authorization and appear fully in the documentation unless changed here.
/// </summary>
[AttributeUsage(AttributeTargets.Interface)]
public class ApiServiceAttribute : Attribute
{
    /// <summary>
    /// Secure by default: a service interface must opt out of authorization explicitly.
    /// </summary>
    public BooleanOption RequiresAuthorization { get; set; } = BooleanOption.True;

    public DocumentationDisplayKind DisplayInApiDocumentation { get; set; } = DocumentationDisplayKind.FullView;
}

/// <summary>
/// Repeatable per client, like the method-level variant.
/// </summary>
[AttributeUsage(AttributeTargets.Interface, AllowMultiple = true)]
public class ApiServiceGenerationAttribute : ApiAttribute
{
}

[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
public class LocalizableApiAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
public class MustUseReturnValueAttribute : Attribute
{
    public MustUseReturnValueAttribute()
    {
    }

    public MustUseReturnValueAttribute(string justification)
    {
    }
}

[AttributeUsage(AttributeTargets.All)]
public class PublicAPIAttribute : Attribute
{
}

/// <summary>
/// Repeatable, so one type can be configured differently per client, as IGetEntryPageRequestBase
/// does.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Interface, AllowMultiple = true)]
public class PublicModelAttribute : ApiAttribute
{
    public string? Name { get; set; }

    public BooleanOption DeclareAsImplementedInterface { get; set; }
    
    /// <summary>
    /// If set, a non-existing model (e.g. IDomainEntity) is generated for the given type (e.g. DomainEntity)
    /// </summary>
    public string? GenerateAsType { get; set; }
    
    /// <summary>
    /// Indicates that the model should generate an 'IModelUpdate' class. This class allows to set/clear all optional properties with names prefixed with `Set`.
    /// This is useful for getting an interface that allows to update an entity's state.
    /// </summary>
    public BooleanOption GenerateIModelUpdate { get; set; }
    
    /// <summary>
    /// Forces generation of integer values as typescript enums.
    /// </summary>
    public bool GenerateAsTypescriptEnum { get; set; } = false;

    /// <summary>
    /// True when nothing differs from the defaults. SkipGeneration, GenerateIModelUpdate and
    /// GenerateAsTypescriptEnum are not checked here.
    /// </summary>
    public bool HasOnlyDefaultValues()
        => ApiClient == ApiClient.All
           && Name == null
           && DeclareAsImplementedInterface == BooleanOption.Undefined
           && GenerateAsType == null;
}

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Interface, AllowMultiple = true)]
public class SuppressProxyInterfaceImplementationAttribute: Attribute
{
    /// <summary>
    /// The interface a generated proxy must not implement for the annotated type.
    /// </summary>
    public SuppressProxyInterfaceImplementationAttribute(Type interfaceType)
    {
        this.InterfaceType = interfaceType;
    }

    public Type InterfaceType { get; init; }
}

/// <summary>
/// Base for generation attributes. Every client is targeted unless ApiClient narrows it.
/// </summary>
public class ApiAttribute : Attribute
{
    public BooleanOption SkipGeneration;
    
    public ApiClient ApiClient { get; set; } = ApiClient.All;
}

/// <summary>
/// Per-member generation options. Repeatable for different client targets.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
public class PublicModelPropertyAttribute: ApiAttribute
{
    public bool IsOptional { get; set; } = false;

    /// <summary>
    /// The name of an interface that defines a subset of properties that overrides the base properties using the full property type.
    /// </summary>
    public string? Substitution { get; set; } = null;
    
    public Type UseType { get; set; } = null;
    
    public string? ObsoleteMessage { get; set; } = null;
}

/// <summary>
/// Controls namespace output of the client generators for the annotated type.
/// </summary>
[AttributeUsage(
    AttributeTargets.Class
    | AttributeTargets.Enum
    | AttributeTargets.Interface)]
public class NamespaceGenerationOptions : Attribute
{
    /// <summary>
    /// Stops the Typescript client generator from creating a file with all namespaces.
    /// </summary>
    public bool SkipNamespaceMemoization { get; set; } = false;
}

/// <summary>
/// Bit flags, so any combination of clients can be selected. All is 15, which sets every bit.
/// </summary>
[Flags]
public enum ApiClient
{
    TypeScript = 1,
    CSharp = 2,
    Swift = 4,
    Kotlin = 8,
    
    /// <summary>
    /// Sums of distinct single bits, so they equal the bitwise OR of those clients.
    /// </summary>
    All = TypeScript + CSharp + Swift + Kotlin,
    AllExceptTypeScript = CSharp + Swift + Kotlin,
    AllExceptCSharp = TypeScript + Swift + Kotlin,

    // Targets that server-side contracts (Qualara.Core) are marked for; further bits, OR-ed like the
    // clients above.
    Service = 16,
    Gateway = 32,
    Ui = 64,
    System = 128,
    Generate = 256,
    Ignore = 512,
    Desktop = 1024,
    Mobile = 2048,
}

/// <summary>
/// Bit flags. FullAndLimitedView is 6, and Hidden is a bit of its own.
/// </summary>
[Flags]
public enum DocumentationDisplayKind
{
    Undefined = 0b000,
    /// <summary>
    /// Omits this item from the API documentation.
    /// </summary>
    Hidden = 0b0001,
    FullView = 0b0010,
    LimitedView = 0b0100,
    FullAndLimitedView = FullView | LimitedView,
}

/// <summary>
/// Three states. Undefined (0) is the default and lets an outer setting decide.
/// </summary>
public enum BooleanOption
{
    Undefined = 0,
    True,
    False,
    TrueForAllClients
}
