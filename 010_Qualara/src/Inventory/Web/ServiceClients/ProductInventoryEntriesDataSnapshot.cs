/*
 * Snapshot of the dates of a product's last addition, purchase, removal and sale within one stock
 * organizational unit, with the time the snapshot was updated. Every date is nullable, so a
 * missing operation has no date.
 */
using System;
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Application model of <see cref="Qualara.Inventory.Model.ProductInventoryEntriesDataSnapshot"/>
    /// </summary>
    [DebuggerDisplay("ProductInventoryEntriesDataSnapshot Id={Id}")]
    public class ProductInventoryEntriesDataSnapshot
    {
        #region Public properties

        public int Id { get; set; }

        public DateTimeOffset? LastAdditionDate { get; set; }

        public DateTimeOffset? LastPurchaseDate { get; set; }

        public DateTimeOffset? LastRemovalDate { get; set; }

        public DateTimeOffset? LastSaleDate { get; set; }

        /// <summary>
        /// Product holds the loaded object and ProductId holds its key. The two are set separately.
        /// </summary>
        public Product Product { get; set; }

        public int ProductId { get; set; }

        /// <summary>
        /// <see cref="OrganizationalUnit.Id"/>
        /// </summary>
        public int StockOuId { get; set; }

        public DateTimeOffset? UpdatedAt { get; set; }

        #endregion
    }
}
