/*
 * Request for notification action types, with Optional-wrapped lists of ids to include and ids to
 * exclude.
 */
#nullable enable
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetNotificationActionTypesRequest : IRequest
    {
        public Optional<IList<int>> Ids { get; set; }

        public Optional<IList<int>> IdsToExclude { get; set; }
    }
}
