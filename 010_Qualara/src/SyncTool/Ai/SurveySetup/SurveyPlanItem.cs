/*
 * Immutable plan entry pairing an action kind with a target and an optional detail.
 */
namespace Qualara.SyncTool.Ai.SurveySetup;

public sealed record SurveyPlanItem(SurveyPlanActionKind Kind, string Target, string? Detail);
