/*
 * A smaller IIsStringUniqueRequest with only the required Pattern and an Optional IdsToExclude
 * list, and no service or user fields.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class IsTemplateNameUniqueRequest : IIsStringUniqueRequest
    {
        public Optional<List<int>> IdsToExclude { get; set; }
        public required string Pattern { get; set; }
    }
}
