/*
 * Adds a sort direction and a sort property to this partial class. Neither member is marked
 * required, so both may keep their default values.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public partial class ProductMergeOperationSortInfo
    {
        #region Public properties

        public SortDirection SortDirection { get; set; }

        public ProductMergeOperationSortProperty SortProperty { get; set; }

        #endregion
    }
}
