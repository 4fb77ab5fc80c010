/*
 * Declares a private nested enum naming four value kinds, each with an explicit integer.
 */
namespace Qualara.SyncTool.Ai;

public sealed partial class SetupAssistantTools : ISetupAssistantTools
{
  private enum DmrValueType
  {
    /// <summary>
    /// Zero is Text, so a default value reads as Text.
    /// </summary>
    Text = 0,
    Number = 1,
    Date = 2,
    Boolean = 3,
  }
}
