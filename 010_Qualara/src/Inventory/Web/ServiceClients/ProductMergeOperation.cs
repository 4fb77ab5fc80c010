/*
 * Records the merge of a source product into a destination product. It holds both sides as
 * descriptors and as ids, whether the source product is deleted after the merge, and created and
 * updated audit info.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Application model of <see cref="Qualara.Inventory.Model.ProductMergeOperation"/>
    /// </summary>
    [DebuggerDisplay("ProductMergeOperation Id={Id}")]
    public class ProductMergeOperation
    {
        #region Instantiation

        #endregion

        #region Public properties

        public ModificationInfo CreatedInfo { get; set; }

        public bool DeleteSourceProductAfterMerge { get; set; }

        /// <summary>
        /// Each side has both a descriptor and an id, and nothing in this class checks that they
        /// agree.
        /// </summary>
        public ProductMergeOperationProductDescriptor DestinationProduct { get; set; }

        public int DestinationProductId { get; set; }

        public int Id { get; set; }

        public ProductMergeOperationProductDescriptor SourceProduct { get; set; }

        public int SourceProductId { get; set; }

        public ModificationInfo UpdatedInfo { get; set; }

        #endregion
    }
}
