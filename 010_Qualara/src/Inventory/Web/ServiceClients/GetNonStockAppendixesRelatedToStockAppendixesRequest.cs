/*
 * Fetches the non-stock appendixes related to the stock appendixes whose ids are given in the
 * required list.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetNonStockAppendixesRelatedToStockAppendixesRequest : IRequest
    {
        public required IReadOnlyList<int> StockAppendixIds { get; set; }
    }
}
