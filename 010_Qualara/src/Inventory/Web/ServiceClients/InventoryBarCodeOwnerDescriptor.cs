namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Descriptor for a Barcodes owner. An owner can be products, variants or instances.
    /// </summary>
    /// <seealso cref="IInventoryBarCodeOwner" />
    public class InventoryBarCodeOwnerDescriptor
    {
        /// <summary>
        /// The entity's ID.
        /// </summary>
        public int EntityId { get; set; }

        /// <summary>
        /// The kind of this owner.
        /// </summary>
        public BarCodeOwnerKind OwnerKind { get; set; }
    }
}
