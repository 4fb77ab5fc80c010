/*
 * Attributes for generated API documentation: free text for any target, and an edit kind for
 * properties and fields.
 */
namespace Qualara.Core.Contract.Documentation.Attributes;

/// <summary>
/// Text for the generated API documentation.
/// </summary>
[AttributeUsage(AttributeTargets.All)]
public class DescriptionAttribute(string description) : Attribute
{
    public string Description { get; } = description;
}

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class EditableAttribute(EditKind editKind) : Attribute
{
    public EditKind EditKind { get; } = editKind;
}

/// <summary>
/// Allowed is the only member and is 0, so the default is Allowed.
/// </summary>
public enum EditKind
{
    Allowed
}
