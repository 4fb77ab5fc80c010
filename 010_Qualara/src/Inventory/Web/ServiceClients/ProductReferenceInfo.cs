/*
 * Links a product to a referenced product under a reference kind. Each product is held both as a
 * loaded object and as an id.
 */
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    ///     Application model of <see cref="Qualara.Inventory.Model.ProductReferenceInfo" />
    /// </summary>
    [DebuggerDisplay("ProductReferenceInfo Id={Id}")]
    public class ProductReferenceInfo
    {
        #region Instantiation

        #endregion

        #region Public properties

        public int Id { get; set; }

        public ProductReferenceKind Kind { get; set; }

        public Product Product { get; set; }

        public int ProductId { get; set; }

        /// <summary>
        /// ReferencedProduct and ReferencedProductId describe the target side of the link, and
        /// Product and ProductId describe the origin side.
        /// </summary>
        public Product ReferencedProduct { get; set; }

        public int ReferencedProductId { get; set; }

        #endregion
    }
}
