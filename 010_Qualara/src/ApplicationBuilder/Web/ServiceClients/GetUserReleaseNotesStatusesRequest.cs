/*
 * Requests release note statuses for one user, chosen by the required UserId.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetUserReleaseNotesStatusesRequest : IRequest
    {
        public required int UserId { get; set; }
    }
}
