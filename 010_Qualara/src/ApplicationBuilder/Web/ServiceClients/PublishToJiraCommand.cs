/*
 * Command naming one issue by the required IssueId; it declares no result type.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class PublishToJiraCommand : ICommand
    {
        public required int IssueId { get; set; }
    }
}
