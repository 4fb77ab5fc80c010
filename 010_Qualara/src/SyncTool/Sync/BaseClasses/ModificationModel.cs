/*
 * Extends base modification info with composed product items to add and integers naming items to
 * remove.
 */
using Qualara.SyncTool.Actions;

namespace Qualara.SyncTool.Sync.BaseClasses;
public class ModificationModel : BaseModificationInfo
{
   public List<Qualara.SyncTool.Actions.ComposedProductsImportAction.ExternalComposedProductItem> AddedComposedProductItems = new();
   public List<int> RemoveComposedProductItems = new();
}
