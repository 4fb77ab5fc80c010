/*
 * Sort key for relation type lists. Both the property and the direction are required.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductRelationTypeSortInfo
    {
        #region Public properties

        public required ProductRelationTypeSortProperty Property { get; set; }

        public required SortDirection SortDirection { get; set; }

        #endregion
    }
}
