/*
 * Holds one discount change as lists of customer and product ids to add or remove, plus search
 * tags, product categories and debtor categories. Every list is created empty, so callers can add
 * to it without a null check.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.DiscountsImportAction
{
    public class DiscountModificationInfo : BaseModificationInfo
    {
        public DiscountModificationInfo()
        {
        }

        public List<int> CustomerIdsToBeAdded = new List<int>();

        public List<int> CustomerIdsToBeRemoved = new List<int>();

        public List<int> ProductIdsToBeAdded = new List<int>();

        public List<int> ProductIdsToBeRemoved = new List<int>();

        public List<SearchTag> SearchTags = new List<SearchTag>();

        public List<ProductCategory> ProductCategories = new List<ProductCategory>();

        public List<DebtorCategory> DebtorCategories = new List<DebtorCategory>();
    }
}
