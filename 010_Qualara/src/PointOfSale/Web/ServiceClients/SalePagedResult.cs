/*
 * A page of sales exposed through IPageResult<Sale>.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class SalePagedResult : IPageResult<Sale> {
    public IList<Sale> Entries { get; set; }
    public int? OverallEntryCount { get; set; }

    /// <summary>
    /// Entries starts empty, so an empty page has zero entries instead of null.
    /// </summary>
    public SalePagedResult() {
        Entries = [];
    }

}
