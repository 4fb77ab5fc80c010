/*
 * Sort key for product location lists. Both the property and the direction are required in any
 * object initializer.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    ///     Application model of <see cref="Qualara.Inventory.Model.ProductLocationSortInfo" />
    /// </summary>
    public class ProductLocationSortInfo
    {
        #region Public properties

        public required ProductLocationSortProperty Property { get; set; }

        public required SortDirection SortDirection { get; set; }

        #endregion
    }
}
