/*
 * Holds, besides the base modification data, an optional new parent category id and a flag for
 * clearing the category's own parent.
 */
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.ProductCategoriesImportAction
{
  ///<inheritdoc></inheritdoc>
  public class CategoryModificationInfo : BaseModificationInfo
  {
    public int? NewParentCategoryId { get; set; }

    public bool ClearOwnParent { get; set; }
  }
}
