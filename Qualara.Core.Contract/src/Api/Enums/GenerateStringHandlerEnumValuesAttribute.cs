namespace Qualara.Core.Contract.Api.Enums;

/// <summary>
/// Asks the client generators for string handling of the enum's values.
/// </summary>
[AttributeUsage(AttributeTargets.Enum)]
public class GenerateStringHandlerEnumValuesAttribute : Attribute
{
}
