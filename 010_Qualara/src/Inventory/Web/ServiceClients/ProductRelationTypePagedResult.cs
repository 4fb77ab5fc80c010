/*
 * One page of product relation types. The constructor assigns an empty list, so a new result
 * starts with no entries rather than with null.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductRelationTypePagedResult : IPageResult<ProductRelationType>
    {
        #region Instantiation

        public ProductRelationTypePagedResult()
        {
            Entries = new List<ProductRelationType>();
        }

        #endregion

        #region Public properties

        public IList<ProductRelationType> Entries { get; set; }

        /// <summary>
        /// This count is nullable, so the total number across pages can be left unknown.
        /// </summary>
        public int? OverallEntryCount { get; set; }

        #endregion
    }
}
