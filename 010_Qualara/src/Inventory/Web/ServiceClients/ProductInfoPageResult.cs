/*
 * Returns one page of ProductInfo entries through IPageResult, with Entries starting empty. It has
 * a nullable OverallEntryCount plus an extra OverallOriginalEntriesCount that the lite page lacks.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductInfoPageResult : IPageResult<ProductInfo>
    {
        public IList<ProductInfo> Entries { get; set; }
        public int? OverallEntryCount { get; set; }
        public int? OverallOriginalEntriesCount { get; set; }

        public ProductInfoPageResult()
        {
            Entries = new List<ProductInfo>();
        }
    }
}
