/*
 * Purchase quantity settings in an organizational unit: a minimum and a maximum quantity, an
 * optional delivery packet size, and whether to warn when the packet size is not met.
 */
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Application model of <see cref="Qualara.Inventory.Model.ProductPurchaseQuantitySettings"/>
    /// </summary>
    [DebuggerDisplay("ProductPurchaseQuantitySettings Id={Id}")]
    public class ProductPurchaseQuantitySettings
    {
        #region Public properties

        /// <summary>
        /// The packet size is nullable, so settings may have no packet size at all.
        /// </summary>
        public int? DeliveryPacketSize { get; set; }

        public int Id { get; set; }

        public int MaxQuantity { get; set; }

        public int MinQuantity { get; set; }

        public int OrganizationalUnitId { get; set; }

        public bool WarnIfDeliveryPacketSizeIsNotMet { get; set; }

        #endregion
    }
}
