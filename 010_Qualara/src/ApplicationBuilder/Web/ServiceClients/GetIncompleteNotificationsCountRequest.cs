/*
 * Asks for the count of incomplete notifications, with an Optional-wrapped list of organizational
 * unit ids.
 */
#nullable enable
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetIncompleteNotificationsCountRequest : IRequest
    {
        public Optional<List<int>> OrganizationalUnitIds { get; set; }
    }
}
