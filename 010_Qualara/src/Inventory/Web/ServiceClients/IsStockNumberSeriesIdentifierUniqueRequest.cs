/*
 * Uniqueness check for a stock number series identifier. Unlike the string checks, Pattern here is
 * a required int and the type does not implement IIsStringUniqueRequest.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class IsStockNumberSeriesIdentifierUniqueRequest : IHaveIdsToExcludeRequest, IRequest
    {
        public Optional<List<int>> IdsToExclude { get; set; }
        public required int Pattern { get; set; }
    }
}
