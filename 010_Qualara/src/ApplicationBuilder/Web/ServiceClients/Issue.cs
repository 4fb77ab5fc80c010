/*
 * Issue record with subject, description, state, app name and version, creation and update audit
 * info, a list of attachments, and the JiraId and JiraKey strings.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    /// <summary>
    /// The debugger labels each instance by Id only.
    /// </summary>
    [DebuggerDisplay("Issue Id={Id}")]
    public class Issue
    {
        public string AppName { get; set; }
        public string AppVersion { get; set; }
        public IList<IssueAttachment> Attachments { get; set; }
        public ModificationInfo CreatedInfo { get; set; }
        public string Description { get; set; }
        public int Id { get; set; }
        public string JiraId { get; set; }
        public string JiraKey { get; set; }
        public IssueState State { get; set; }
        public string Subject { get; set; }
        public ModificationInfo UpdatedInfo { get; set; }
        public Issue()
        {
            // Attachments starts empty, so a new Issue can take attachments without a null check.
            Attachments = new List<IssueAttachment>();
        }
    }
}
