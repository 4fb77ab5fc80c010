/*
 * One page of product page entries. The list starts empty, and alongside the nullable overall
 * entry count the page carries a nullable count of original entries.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductPageResult : IPageResult<ProductPageEntry>
    {
        #region Instantiation

        public ProductPageResult()
        {
            Entries = new List<ProductPageEntry>();
        }

        #endregion

        #region Public properties

        public IList<ProductPageEntry> Entries { get; set; }

        public int? OverallEntryCount { get; set; }

        public int? OverallOriginalEntriesCount { get; set; }

        #endregion
    }
}
