/*
 * Requests product aggregation printing settings for a required read-only list of ids.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductAggregationPrintingSettingsRequest : IRequest
    {
        public required IReadOnlyList<int> Ids { get; set; }
    }
}
