/*
 * Body of a message in HTML and plain text forms, keyed by its own Id.
 */
using System.Diagnostics;

namespace Qualara.Communication.Web.ServiceClients;

[DebuggerDisplay($"IncomingEmailMessageBody Id={{{nameof(Id)}}}")]
public class IncomingEmailMessageBody
{
    public string HtmlBody { get; set; }

    public int Id { get; set; }

    public string TextBody { get; set; }
}
