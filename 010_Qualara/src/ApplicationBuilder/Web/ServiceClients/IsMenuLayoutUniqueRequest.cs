/*
 * IIsStringUniqueRequest for menu layouts. The required Pattern, ServiceName and UserId set what
 * is checked, and the Optional IdsToExclude lists ids to leave out.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class IsMenuLayoutUniqueRequest : IIsStringUniqueRequest
    {
        public Optional<List<int>> IdsToExclude { get; set; }
        public required string Pattern { get; set; }
        public required string ServiceName { get; set; }
        public required int UserId { get; set; }
    }
}
