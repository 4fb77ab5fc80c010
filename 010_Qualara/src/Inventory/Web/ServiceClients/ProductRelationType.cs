/*
 * A product relation type with a system name and a display name, quantity restrictions, and
 * created and updated audit info. The debugger view shows Id and SystemName.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Application-level counterpart of <see cref="Qualara.Inventory.Model.ProductRelationType"/>.
    /// </summary>
    [DebuggerDisplay("ProductRelationType Id={Id} SystemName={SystemName}")]
    public class ProductRelationType
    {
        #region Instantiation

        #endregion

        #region Public properties

        public ModificationInfo CreatedInfo { get; set; }

        public string DisplayName { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// Holds the nullable lower and upper limits on how many different products of this type
        /// are allowed.
        /// </summary>
        public ProductRelationTypeQuantityRestrictions QuantityRestrictions { get; set; }

        public string SystemName { get; set; }

        public ModificationInfo UpdatedInfo { get; set; }

        #endregion
    }
}
