/*
 * Attributes that record Swagger data types, nullability, required or optional status and
 * descriptions, plus requests for generated enum, method and property mappings.
 */
namespace Qualara.Core.Contract.Api;

// Hints for the client and Swagger generators; nothing reads them at run time.

[AttributeUsage(AttributeTargets.Property)]
public class SwaggerDataTypeAttribute(string dataType) : Attribute
{
    public string DataType { get; } = dataType;
}

/// <summary>
/// The flag passes through as given; a false value states non-nullable explicitly.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class SwaggerTypeNullableAttribute(bool nullable) : Attribute
{
    public bool Nullable { get; } = nullable;
}

[AttributeUsage(AttributeTargets.Property)]
public class SwaggerRequiredAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Property)]
public class SwaggerOptionalAttribute : Attribute
{
}

/// <summary>
/// Unlike the property-only Swagger attributes, this may sit on any target.
/// </summary>
[AttributeUsage(AttributeTargets.All)]
public class SwaggerDescriptionAttribute(string description) : Attribute
{
    public string Description { get; } = description;
}

[AttributeUsage(AttributeTargets.All)]
public class GenerateEnumMappingAttribute : Attribute
{
}

/// <summary>
/// MappingType has only LambdaExpression, which is 0, so an unset MappingType is already
/// LambdaExpression.
/// </summary>
[AttributeUsage(AttributeTargets.All)]
public class GenerateAbstractionMethodMappingAttribute : Attribute
{
    public MappingType MappingType { get; set; }
}

/// <summary>
/// Both properties are set as named arguments; left unset they stay null.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class GeneratePropertyMappingToVariantPolymorphicParentAttribute : Attribute
{
    public string PropertyName { get; set; }

    public Type ParentType { get; set; }
}

public enum MappingType
{
    LambdaExpression
}
