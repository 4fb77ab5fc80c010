/*
 * Value-equal record holding a field's system name, display name and type, all as strings.
 */
namespace Qualara.SyncTool.Ai;

public sealed record SurveyEnvironmentField(string SystemName, string DisplayName, string FieldType);
