/*
 * Change tracking for search tags, with nothing added to the base.
 */
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.SearchTagsImportAction
{
  public class SearchTagModificationInfo : BaseModificationInfo
  {
  }
}
