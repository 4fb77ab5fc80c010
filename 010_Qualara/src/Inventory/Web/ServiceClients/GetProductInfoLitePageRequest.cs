/*
 * Paging request for lite product infos with no filters at all: Offset and Count are required, and
 * the overall-count flag is nullable.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInfoLitePageRequest: IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
        public required int Offset { get; set; }
    }
}
