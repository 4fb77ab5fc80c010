/*
 * Immutable records nest into one overview: a message with templates and DMR fields, where each
 * template carries its categories, serial product count, lookup flag, attributes and recommended
 * missing entries.
 */
namespace Qualara.SyncTool.Ai;

/// <summary>
/// Record equality compares these list properties by reference, so two attributes with equal list
/// contents in different list instances are not equal.
/// </summary>
public sealed record DmrTemplateAttribute(
    string SystemName,
    string? DisplayName,
    string Kind,
    string? DmrField,
    IReadOnlyList<string> PossibleDmrFields,
    IReadOnlyList<string> AlsoOnTemplates);

public sealed record DmrTemplateInfo(
    string Template,
    string? SystemName,
    IReadOnlyList<string> Categories,
    int SerialProducts,
    bool LookupActive,
    IReadOnlyList<DmrTemplateAttribute> Attributes,
    IReadOnlyList<string> RecommendedMissing);

public sealed record DmrMappingOverview(
    string Message,
    IReadOnlyList<DmrTemplateInfo> Templates,
    IReadOnlyList<DmrFieldInfo> DmrFields);
