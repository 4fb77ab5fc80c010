namespace Qualara.SyncTool.Ai.SurveySetup
{
  /// <summary>
  /// One concrete change a survey setup plan would make.
  /// </summary>
  public enum SurveyPlanActionKind
  {
    /// <summary>
    /// ReuseField lets a plan take an existing field instead of creating a duplicate.
    /// </summary>
    CreateField,
    ReuseField,
    CreateSurveyType,
    ExtendSurveyType,
    AddQuestion,
    SetLayout,
  }
}
