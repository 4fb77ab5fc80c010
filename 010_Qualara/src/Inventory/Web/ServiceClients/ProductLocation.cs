/*
 * A product location with a display name, a note, a default flag and a priority kind.
 */
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    ///     Application model of <see cref="ProductLocation" />
    /// </summary>
    [DebuggerDisplay("ProductLocation Id={Id}")]
    public class ProductLocation
    {
        #region Instantiation

        #endregion

        #region Public properties

        public string DisplayName { get; set; }

        public int Id { get; set; }

        public bool IsDefault { get; set; }

        public string Note { get; set; }

        /// <summary>
        /// The organizational unit id is nullable, so a location may have no unit.
        /// </summary>
        public int? OrganizationalUnitId { get; set; }

        public ProductLocationPriorityKind PriorityKind { get; set; }

        #endregion
    }
}
