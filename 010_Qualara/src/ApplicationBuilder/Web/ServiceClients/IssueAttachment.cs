/*
 * One entry of Issue.Attachments: the file name, the creation time as a DateTimeOffset, its own Id
 * and a JiraId string.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    [DebuggerDisplay("IssueAttachment Id={Id}")]
    public class IssueAttachment
    {
        public DateTimeOffset CreatedAt { get; set; }
        public string FileName { get; set; }
        public int Id { get; set; }
        public string JiraId { get; set; }
    }
}
