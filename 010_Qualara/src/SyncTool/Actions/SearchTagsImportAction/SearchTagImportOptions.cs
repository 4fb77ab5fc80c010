/*
 * Holds the search-tag import settings: the tag type name, the web shop name, and whether new tags
 * are mapped to web-shop categories.
 */
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Actions.SearchTagsImportAction
{
  public class SearchTagImportOptions : BaseOleDbImportOptions
  {
    public bool AutoMapToWebCategory;
    public string? SearchTagTypeName;
    public string? WebShopName;

    public SearchTagImportOptions()
    {
    }

    public SearchTagImportOptions(Model model) : base(model)
    {
    }
  }
}
