/*
 * Holds one page of product locations as an IPageResult. Entries starts as an empty list, and
 * OverallEntryCount stays null until it is set.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductLocationPageResult : IPageResult<ProductLocation>
    {
        public IList<ProductLocation> Entries { get; set; }

        public int? OverallEntryCount { get; set; }

        public GetProductLocationPageResult()
        {
            Entries = new List<ProductLocation>();
        }
    }
}
