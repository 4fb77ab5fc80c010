/*
 * Lower and upper limits on how many different products of a relation type are allowed. Each limit
 * is nullable, and null means that limit is not set.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Application-level counterpart of <see cref="Qualara.Inventory.Model.ProductRelationTypeQuantityRestrictions"/>.
    /// </summary>
    public class ProductRelationTypeQuantityRestrictions
    {
        #region Instantiation

        #endregion

        #region Public properties

        public int? MaxDifferentProductsOfType { get; set; }

        public int? MinDifferentProductsOfType { get; set; }

        #endregion
    }
}
