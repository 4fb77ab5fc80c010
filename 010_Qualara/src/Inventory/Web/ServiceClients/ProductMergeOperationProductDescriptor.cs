/*
 * Minimal view of a product within a merge operation: its numeric id and its identifier string.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    ///     Application-level counterpart of <see cref="ProductMergeOperationProductDescriptor" />
    /// </summary>
    public class ProductMergeOperationProductDescriptor
    {
        #region Instantiation

        #endregion

        #region Public properties

        public int Id { get; set; }

        public string Identifier { get; set; }

        #endregion
    }
}
