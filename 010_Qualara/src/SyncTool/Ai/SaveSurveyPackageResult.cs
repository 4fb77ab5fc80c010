/*
 * Result of a survey package save: path, field and survey-type counts, and a NothingToSave flag.
 */
namespace Qualara.SyncTool.Ai;

public sealed record SaveSurveyPackageResult(string Path, int FieldCount, int SurveyTypeCount, bool NothingToSave);
