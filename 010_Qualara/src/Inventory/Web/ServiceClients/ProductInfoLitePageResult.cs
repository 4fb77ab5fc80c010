/*
 * Returns one page of ProductInfoLite entries through IPageResult. Entries starts as an empty
 * list, and OverallEntryCount may be null.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductInfoLitePageResult : IPageResult<ProductInfoLite>
    {
        public IList<ProductInfoLite> Entries { get; set; }
        public int? OverallEntryCount { get; set; }

        public ProductInfoLitePageResult()
        {
            Entries = new List<ProductInfoLite>();
        }
    }
}
