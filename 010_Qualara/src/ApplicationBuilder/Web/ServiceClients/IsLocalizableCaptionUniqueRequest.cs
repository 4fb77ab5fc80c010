/*
 * Uniqueness check for a localizable caption of the given EntityKind; IdsToExclude comes from
 * IHaveIdsToExcludeRequest and is Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class IsLocalizableCaptionUniqueRequest : IHaveIdsToExcludeRequest, IRequest
    {
        public required LocalizableCaptionEntityKind EntityKind { get; set; }
        public Optional<List<int>> IdsToExclude { get; set; }
    }
}
