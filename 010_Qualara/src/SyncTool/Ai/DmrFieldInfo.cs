
namespace Qualara.SyncTool.Ai;

/// <summary>
/// Ein Feld des Arbeitsverzeichnisses, so wie der Erwerb es meldet.
/// </summary>
public sealed record DmrFieldInfo(
    string Field,
    string? Label,
    string ValueType,
    IReadOnlyList<string> AttributeKinds,
    bool Recommended,
    string? SuggestedSystemName,
    string? SuggestedKind);
