/*
 * Stores one answer tied to a note by ApplicationNotesId. It holds the organizational unit id,
 * sender and support email addresses, an HTML body and creation audit info, and the debugger shows
 * it by Id.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

[DebuggerDisplay("ApplicationNotesAnswerToSupport Id={Id}")]
public class ApplicationNotesAnswerToSupport
{
    #region Public Properties

    public int             ApplicationNotesId { get; set; }
    public ModificationInfo CreatedInfo       { get; set; }

    public string? HtmlBody { get; set; }

    public int Id { get; set; }

    public int OrganizationalUnitId { get; set; }

    public string? SenderEmail { get; set; }

    public string? SupportEmail { get; set; }

    #endregion
}
