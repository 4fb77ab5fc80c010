/*
 * Same shape as the count request, but asks for a summary of incomplete notifications, again with
 * Optional-wrapped unit ids.
 */
#nullable enable
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetIncompleteNotificationsSummaryRequest : IRequest
    {
        public Optional<List<int>> OrganizationalUnitIds { get; set; }
    }
}
