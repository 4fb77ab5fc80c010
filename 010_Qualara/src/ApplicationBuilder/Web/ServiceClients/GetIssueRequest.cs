/*
 * Request for a single issue by its required IssueId.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetIssueRequest : IRequest
    {
        public required int IssueId { get; set; }
    }
}
