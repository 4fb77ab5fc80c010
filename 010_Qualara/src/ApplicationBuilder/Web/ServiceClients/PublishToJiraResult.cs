/*
 * Result of a publish: an IssueKey string and a Url string, both plain settable properties.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class PublishToJiraResult
    {
        public string IssueKey { get; set; }
        public string Url { get; set; }
    }
}
