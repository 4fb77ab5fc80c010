/*
 * One page of merge operations. The constructor assigns an empty list, so a new result starts with
 * no entries rather than with null.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductMergeOperationPageResult : IPageResult<ProductMergeOperation>
    {
        #region Instantiation

        public ProductMergeOperationPageResult()
        {
            Entries = new List<ProductMergeOperation>();
        }

        #endregion

        #region Public properties

        public IList<ProductMergeOperation> Entries { get; set; }

        /// <summary>
        /// This count is nullable, so the total number of operations across pages can be left
        /// unknown.
        /// </summary>
        public int? OverallEntryCount { get; set; }

        #endregion
    }
}
