/*
 * Fetches the non-stock appendixes that match a required list of appendix source models.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetNonStockAppendixesBySourcesRequest : IRequest
    {
        public required IList<InventoryAppendixSourceModel> AppendixSources { get; set; }
    }
}
