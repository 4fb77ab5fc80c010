/*
 * Page result holding stock appendix items and a nullable overall count; Entries starts empty
 * rather than null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetAppendixPageByBookingOperationPageResult : IPageResult<StockAppendixItem>
{
    public IList<StockAppendixItem> Entries { get; set; } = [];

    public int? OverallEntryCount { get; set; }
}
