/*
 * A localized value for a product in one culture and one organizational unit.
 */
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    ///     Application-level counterpart of <see cref="ProductResourceBase" />.
    /// </summary>
    [DebuggerDisplay("ProductResourceBase Id={Id}")]
    public class ProductResourceBase
    {
        #region Instantiation

        #endregion

        #region Public properties

        public string CultureName { get; set; }

        public int Id { get; set; }

        public string LocalizedValue { get; set; }

        public int OuId { get; set; }

        /// <summary>
        /// Product holds the loaded object and ProductId holds its key. The two are set separately.
        /// </summary>
        public Product Product { get; set; }

        public int ProductId { get; set; }

        #endregion
    }
}
