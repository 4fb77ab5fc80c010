/*
 * Holds sixteen string constants naming source-database tools, each value its member name in lower
 * snake case. No value repeats here or matches any ImportAssistantToolNames value, so both sets
 * can share one name space.
 */
namespace Qualara.SyncTool.Ai.SourceDb
{
  /// <summary>
  /// Canonical names for the source-database tools, kept apart from <see cref="ImportAssistantToolNames"/>.
  /// </summary>
  public static class SourceDbToolNames
  {
    public const string ConnectSource = "connect_source";
    public const string SelectCompany = "select_company";
    public const string ListTables = "list_tables";
    public const string DescribeTable = "describe_table";
    public const string SampleQuery = "sample_query";
    public const string SetBrief = "set_brief";
    /// <summary>
    /// The extract plan names cover propose, preview, save, load, read, update and run. This class
    /// sets no order among them.
    /// </summary>
    public const string ProposeExtractPlan = "propose_extract_plan";
    public const string PreviewExtractFile = "preview_extract_file";
    public const string SaveExtractPlan = "save_extract_plan";
    public const string LoadExtractPlan = "load_extract_plan";
    public const string ReadExtractPlan = "read_extract_plan";
    public const string RunExtract = "run_extract";
    public const string AnalyzePostingSetup = "analyze_posting_setup";
    public const string UpdateExtractPlan = "update_extract_plan";
    public const string ReadSourceKnowledge = "read_source_knowledge";
    public const string NoteSourceKnowledge = "note_source_knowledge";
  }
}
