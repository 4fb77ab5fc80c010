/*
 * One source row: a tag name and its parent's name.
 */
namespace Qualara.SyncTool.Actions.SearchTagsImportAction
{
  public class ExternalSearchTag
  {
    public string? Name;
    public string? Parent;
  }
}
