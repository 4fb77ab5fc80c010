/*
 * Sort key for product reference lists. Neither the direction nor the property is marked required,
 * so both may keep their default values.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    ///     Application model of <see cref="Qualara.Inventory.Model.ProductReferenceInfoSortInfo" />
    /// </summary>
    public class ProductReferenceInfoSortInfo
    {
        #region Public properties

        public SortDirection SortDirection { get; set; }

        public ProductReferenceInfoSortProperty SortProperty { get; set; }

        #endregion
    }
}
