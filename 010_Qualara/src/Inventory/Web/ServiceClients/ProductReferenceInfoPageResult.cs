/*
 * One page of product reference links. The constructor assigns an empty list, so a new result
 * starts with no entries rather than with null.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    ///     Application model of <see cref="Qualara.Inventory.Model.ProductReferenceInfoPageResult" />
    /// </summary>
    public class ProductReferenceInfoPageResult : IPageResult<ProductReferenceInfo>
    {
        #region Instantiation

        public ProductReferenceInfoPageResult()
        {
            Entries = new List<ProductReferenceInfo>();
        }

        #endregion

        #region Public properties

        public IList<ProductReferenceInfo> Entries { get; set; }

        /// <summary>
        /// This count is nullable, so the total number of links across pages can be left unknown.
        /// </summary>
        public int? OverallEntryCount { get; set; }

        #endregion
    }
}
